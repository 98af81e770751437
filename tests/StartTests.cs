/*
 * Drives the game from a fresh start with text commands, then checks the last printed screen and
 * the server request log. Each test makes its own Play, which the using declaration disposes at
 * the end. Some tests call Run twice on the same instance, so the second run sees what the first
 * one stored, such as the registration or the name typed earlier.
 */
using Xunit;

// Jobs A1-A3 and B1 (shared/jobs.md), from the start through the player and the server stand-in.
public class StartTests
{
    /// <summary>
    /// A1 shows that this wait alone ends on the title, so the taps on titleMain that follow it
    /// land there.
    /// </summary>
    const string Boot = "wait 200";

    [Fact]
    public void A1_OpeningMovieEndsOnTheTitle()
    {
        using var play = new Play();
        string output = play.Run(Boot, "screen");
        Assert.Contains("scene: title", Play.LastScreen(output));
        Assert.Contains("Index/regist 200", play.ServerLog);
    }

    [Fact]
    public void A2_ReturningPlayerLogsInAndGoesHome()
    {
        using var play = new Play();
        // This first run only boots the game, which registers the device, and the preference below
        // is set before the second start.
        play.Run(Boot);
        // A player past the opening battle (as OpeningBattleMain or a device transfer marks it).
        play.SetPref("tutorial_OPENING_BATTLE", 1);
        string output = play.Run(Boot, "tap titleMain", "wait 300", "screen");
        Assert.Contains("scene: home", Play.LastScreen(output));
        Assert.Contains("Index/login 200", play.ServerLog);
        Assert.Contains("Home/init 200", play.ServerLog);
        // Exactly one regist across both runs: the second start logs in with the stored
        // registration instead of registering again.
        Assert.Equal(1, System.Text.RegularExpressions.Regex.Matches(play.ServerLog, "Index/regist").Count);
    }

    [Fact]
    public void A3_NewPlayerAgreesNamesAndGoesOnToTheOpeningBattle()
    {
        using var play = new Play();
        string output = play.Run(Boot, "tap titleMain", "wait 20",
            "press StartMain.onWindowAgreementAgree", "type Tama",
            "press StartMain.onWindowUsernameUsernameInput", "screen",
            "press StartMain.onWindowConfirmYES", "wait 20");
        // The screen command comes before YES, so LastScreen shows the confirm window with the
        // typed name, not the battle that follows.
        Assert.Contains("labelInputedName: Tama", Play.LastScreen(output));
        Assert.Contains("Index/userCreate 200", play.ServerLog);
        Assert.Contains("Battle/opningInit", play.ServerLog);
    }

    [Fact]
    public void A3_EmptyNameIsRefusedWithTheServersReason()
    {
        using var play = new Play();
        // Nothing follows type, so the submitted name is empty; the refusal must show on screen
        // while no userCreate request reaches the log.
        string output = play.Run(Boot, "tap titleMain", "wait 20",
            "press StartMain.onWindowAgreementAgree", "type ",
            "press StartMain.onWindowUsernameUsernameInput", "screen");
        Assert.Contains("名前を入力してほしいにゃ！", Play.LastScreen(output));
        Assert.DoesNotContain("Index/userCreate", play.ServerLog);
    }

    [Fact]
    public void A3_DecliningTheTermsClosesThePopup()
    {
        using var play = new Play();
        string output = play.Run(Boot, "tap titleMain", "wait 20",
            "press StartMain.onWindowAgreementDisagree", "press DialogPopup.onYes", "wait 10",
            "press StartMain.onWindowAgreementAgree");
        // Once the decline is confirmed, the agreement window is gone, so pressing Agree only
        // prints an error line.
        Assert.Contains("error: no active StartMain.onWindowAgreementAgree()", output);
        // The title takes a new tap to open it again.
        output = play.Run(Boot, "tap titleMain", "wait 20", "press StartMain.onWindowAgreementAgree");
        Assert.DoesNotContain("error:", output);
    }

    [Fact]
    public void B1_HomeShowsThePlayersStatus()
    {
        using var play = new Play();
        // The first run registers Mike; after the preference is set, the second start goes home,
        // where a status line ends with that name.
        play.Run(Boot, "tap titleMain", "wait 20", "press StartMain.onWindowAgreementAgree", "type Mike",
            "press StartMain.onWindowUsernameUsernameInput", "press StartMain.onWindowConfirmYES", "wait 20");
        play.SetPref("tutorial_OPENING_BATTLE", 1);
        string screen = Play.LastScreen(play.Run(Boot, "tap titleMain", "wait 300", "screen"));
        Assert.Contains("scene: home", screen);
        Assert.Contains(": Mike", screen);
    }
}
