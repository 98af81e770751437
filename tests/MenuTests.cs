using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// Jobs A7, A8, B7, B8, B10-B12, G1 and G2 (shared/jobs.md): the menu hub, banners, notices and
// options of home, through the player and the server stand-in.
public class MenuTests
{
    /// <summary>
    /// Put first in every later Run so the player boots to the title before titleMain is tapped;
    /// Play.Home boots with the same wait.
    /// </summary>
    const string Boot = "wait 200";

    // A returning player past the home tutorials; the commands run from the home screen.
    static (Play play, string output) Home(params string[] commands) => Play.Home(Play.HomeTutorials, "wait 30", commands);

    /// <summary>
    /// Reads the prefs file afresh on each call, so it sees what the last player run saved;
    /// GetProperty throws KeyNotFoundException for a key never saved, which fails the test.
    /// </summary>
    static JsonElement Pref(Play play, string key) => JsonDocument.Parse(File.ReadAllText(play.PrefsFile)).RootElement.GetProperty(key);

    // The server stand-in answers every call with this code while the file is beside its certificate.
    static void ServerAnswers(Play play, int code) => File.WriteAllText(Path.Combine(Path.GetDirectoryName(play.PrefsFile), "result_code"), code.ToString());

    [Fact]
    public void B7_BannersOpenTheNoticesThenTheStoryMap()
    {
        // The first banner tap opens the notice web view, which is closed before NextPage; the
        // banner tapped after that is expected to lead into the story scene, and the wait lets it
        // load before screen.
        var (play, output) = Home("tap EventBannerManager(Clone)", "tap ButtonUniWebViewerWindowClose",
            "press EventBannerManager.NextPage", "tap EventBannerManager(Clone)", "wait 100", "screen");
        using (play)
        {
            Assert.Contains("UniWebView (no web view on this device): https://member.example/?category_name=info", output);
            Assert.Contains("scene: story", Play.LastScreen(output));
            // Shows that the story scene fetched its start data, not only that its label changed.
            Assert.Contains("Story/getSceneStartData 200", play.ServerLog);
        }
    }

    [Fact]
    public void B7_AHiddenBannerTakesNoTap_ShownItOpensItsPage()
    {
        // The first tap comes before any page move, while the banner is expected to be hidden;
        // only the tap after PreviousPage should open its page.
        var (play, output) = Home("tap EventBanner(Clone)", "screen", "press EventBannerManager.PreviousPage", "tap EventBanner(Clone)");
        using (play)
        {
            Assert.Contains("scene: home", Play.LastScreen(output));
            // Exactly one URL opening, so the tap on the hidden banner opened nothing.
            Assert.Equal(1, output.Split("Application.OpenURL: http://game.example/event").Length - 1);
            // The URL line comes after the echo of PreviousPage, which ties it to the second tap.
            Assert.True(output.IndexOf("Application.OpenURL") > output.IndexOf("> press EventBannerManager.PreviousPage"));
        }
    }

    [Fact]
    public void B8_TheInfoImageShowsOnceUntilANewOne()
    {
        var (play, output) = Home("tap ButtonInformationClose");
        using (play)
        {
            Assert.DoesNotContain("error:", output);
            Assert.Equal(1, Pref(play, "info_id_2").GetInt32());
            // A second run with the same prefs reaches home again; with the image already
            // recorded, its close button is not active, so the tap prints an error.
            output = play.Run(Boot, "tap titleMain", "wait 300", "tap ButtonInformationClose");
            Assert.Contains("error: no active object ButtonInformationClose", output);
        }
    }

    [Fact]
    public void B10_AScreenshotIsSharedAndTheShutterWaitsForTheWindow()
    {
        // After share and close, a second close must fail; the last shutter tap checks that a new
        // window opens and closes again.
        var (play, output) = Home("tap button", "wait 100", "tap button", "wait 100", "tap ButtonSpreadExec", "tap ButtonSpreadClose",
            "wait 10", "tap ButtonSpreadClose", "tap button", "wait 100", "tap ButtonSpreadClose");
        using (play)
        {
            Assert.Contains("SocialConnector (not on this device): share \"#ねこさば \" http://game.example", output);
            // The second tap while the window is open opens no second window: one close is enough.
            Assert.Contains("> tap ButtonSpreadClose\nerror: no active object ButtonSpreadClose", output.Replace("\r", ""));
            // The only error in the whole run is the failed second close; the last open and close
            // succeed.
            Assert.Equal(1, output.Split("error:").Length - 1);
        }
    }

    [Fact]
    public void B11_NoticesOpenInAWebViewAndAreMarkedRead()
    {
        // The second close is expected to fail because the first one already closed the only web
        // view.
        var (play, output) = Home("tap ButtonNotice", "tap ButtonUniWebViewerWindowClose", "tap ButtonUniWebViewerWindowClose");
        using (play)
        {
            Assert.Contains("UniWebView (no web view on this device): https://member.example/?category_name=info", output);
            Assert.Contains("error: no active object ButtonUniWebViewerWindowClose", output);
            Assert.Equal(3, Pref(play, "info_id_1").GetInt32());
        }
    }

    [Fact]
    public void B12_G2_TheMenuShowsFriendRequestsClosesAndOpensHelp()
    {
        // Close is tapped twice, and the second tap must fail. On the second visit help is opened,
        // and a close tap while its web view is up must also fail, which makes two such errors.
        var (play, output) = Home("tap ButtonMenu", "screen", "tap ButtonMenuClose", "tap ButtonMenuClose",
            "tap ButtonMenu", "tap ButtonMenuHelp", "tap ButtonMenuClose", "tap ButtonUniWebViewerWindowClose", "screen");
        using (play)
        {
            Assert.Contains("label_friendRequestNum: 1", output);
            Assert.Equal(2, output.Split("error: no active object ButtonMenuClose").Length - 1);
            Assert.Contains("UniWebView (no web view on this device): https://member.example/?page_id=22", output);
            Assert.Contains("scene: home", Play.LastScreen(output));
        }
    }

    [Fact]
    public void G1_OptionsKeepVolumesAndStorySkip_AnOutOfRangeVolumeIsClamped_ASlidVolumeIsKept()
    {
        // Home with no commands only sets up a returning player; its output is replaced below.
        var (play, output) = Home();
        using (play)
        {
            // Written into prefs before the run: 53 is in range and must survive, while 250 is out
            // of range and is expected back as 100.
            play.SetPref("bgmVolume", 53);
            play.SetPref("seVolume", 250);
            // The slider set to a quarter is saved as 25, the checkbox tap leaves storySkip at 0,
            // and the second ButtonOptionClose fails because the window is already closed.
            output = play.Run(Boot, "tap titleMain", "wait 300", "tap ButtonMenu", "tap ButtonMenuOption",
                "slide 0.25 voiceVolumeSlider", "tap storySkipCheckBox", "tap ButtonOptionClose", "tap ButtonOptionClose");
            // Skip(1) drops the text before the first error, so Single demands exactly one error:
            // the second close.
            Assert.Single(output.Split("error:").Skip(1));
            Assert.Equal(53, Pref(play, "bgmVolume").GetInt32());
            Assert.Equal(100, Pref(play, "seVolume").GetInt32());
            Assert.Equal(25, Pref(play, "voiceVolume").GetInt32());
            Assert.Equal(0, Pref(play, "storySkip").GetInt32());
        }
    }

    [Fact]
    public void A7_RenameShowsTheNewNameAtHome()
    {
        // The typed name goes through the username handler and confirm YES to the server, and the
        // dialog's OK returns home, where the new name is drawn.
        var (play, output) = Home("tap ButtonMenu", "tap ButtonMenuRename", "type Tora",
            "press StartMain.onWindowUsernameUsernameInput", "press StartMain.onWindowConfirmYES", "screen",
            "press DialogPopup.onYes", "wait 100", "screen");
        using (play)
        {
            Assert.Contains("名前を変更したにゃ！", output);
            Assert.Contains("Index/changePlayerName 200", play.ServerLog);
            // LastScreen is taken after the dialog's OK, so the name is read from the home screen,
            // not from the dialog.
            Assert.Contains(": Tora", Play.LastScreen(output));
        }
    }

    [Fact]
    public void A7_AnEmptyNameIsRefused()
    {
        var (play, output) = Home("tap ButtonMenu", "tap ButtonMenuRename", "type ",
            "press StartMain.onWindowUsernameUsernameInput", "screen");
        using (play)
        {
            Assert.Contains("名前を入力してほしいにゃ！", Play.LastScreen(output));
            // The refusal comes before any request: the log has no rename call at all.
            Assert.DoesNotContain("Index/changePlayerName", play.ServerLog);
        }
    }

    /// <summary>
    /// Each case gives the code that every server call answers with, the notice to expect, and a
    /// text expected after the notice; for 502 that text is only the OK's own echo.
    /// </summary>
    [Theory]
    [InlineData(503, "メンテナンス中にゃ！", "Application.OpenURL: https://info.example/?category_name=info")]
    [InlineData(505, "新しいバージョンにゃ！", "Application.OpenURL: ")]
    [InlineData(502, "素材の更新があるにゃ", "> press DialogPopup.onYes")]
    public void A8_ServerNoticesShowAndEndTheGame(int code, string notice, string then)
    {
        // There is no Home here: the server answers with the code from the very first call, so the
        // player never gets past boot.
        using var play = new Play();
        ServerAnswers(play, code);
        string output = play.Run(Boot, "screen", "press DialogPopup.onYes", "screen");
        Assert.Contains(notice, output);
        Assert.Contains(then, output);
        // The game has quit: the last screen is never shown.
        Assert.DoesNotContain("> screen", output.Substring(output.IndexOf("> press DialogPopup.onYes")));
    }

    [Fact]
    public void A8_ABusyServerIsRetriedFiveTimesThenTheGameQuits()
    {
        using var play = new Play();
        ServerAnswers(play, 500);
        // Boot, screen, five OKs, then a screen that must not print if the game has quit.
        string output = play.Run(Enumerable.Repeat("press DialogPopup.onYes", 5).Prepend("screen").Prepend(Boot).Append("screen").ToArray());
        Assert.Contains("通信エラーにゃ！", output);
        Assert.Contains("サーバが混み合っているにゃ", output);
        Assert.Contains("アプリを終了するにゃ", output);
        // Six failed regist calls: the first at boot plus one retry for each of the five OKs.
        Assert.Equal(6, play.ServerLog.Split("Index/regist 500").Length - 1);
        // Started again once the server is back, the game goes on.
        File.Delete(Path.Combine(Path.GetDirectoryName(play.PrefsFile), "result_code"));
        // A fresh run in the same folder, with the same prefs and server, boots normally to the
        // title.
        output = play.Run(Boot, "screen");
        Assert.Contains("scene: title", Play.LastScreen(output));
        Assert.Contains("Index/regist 200", play.ServerLog);
    }
}
