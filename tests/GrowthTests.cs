using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs C6-C14 (shared/jobs.md): growing シロ from her detail page (a long press on her at home),
// through the player and the server stand-in.
public class GrowthTests
{
    const string Boot = "wait 200";

    // A returning player on シロ's detail page; the commands run from there.
    static (Play play, string output) Detail(params string[] commands)
    {
        var play = new Play();
        play.Run(Boot);
        foreach (string t in new[] { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY" }) play.SetPref("tutorial_" + t, 1);
        return (play, play.Run(new[] { Boot, "tap titleMain", "wait 300", "hold 230 picParent", "wait 60", "tap Tutorial" }.Concat(commands).ToArray()));
    }

    static int Count(string log, string api) => Regex.Matches(log, Regex.Escape(api)).Count;

    [Fact]
    public void C6_TwoKatsuobushiRaiseALevel_AnItemNotOwnedIsRefused()
    {
        var (play, output) = Detail("press CardDetailImage.onKyouka", "press ItemUseWindow.nextItem", "press ItemUseWindow.use", "screen",
            "press DialogPopup.onYes", "press ItemUseWindow.backItem", "press PowerUpItemUseNum.addNum", "press ItemUseWindow.use", "wait 30",
            "tap powerUpEffect(Clone)", "tap powerUpEffect(Clone)", "screen", "press PowerUpResult.close", "wait 100", "screen");
        using (play)
        {
            Assert.Contains("labelMessage: 持ってないにゃ！", output);
            Assert.Equal(1, Count(play.ServerLog, "PowerUp/exePowerUp 200"));
            Assert.Contains("lv_after: 2", output);
            Assert.Contains("hp_after: 95", output);
            string screen = Play.LastScreen(output);
            Assert.Contains("cat_lv: 2", screen);
            Assert.Contains("cat_atk: 115", screen);
        }
    }

    [Fact]
    public void C9_C10_MilkRaisesLoveUntilMax_ATooLongNameIsRefusedThenTheCatIsRenamed()
    {
        var (play, output) = Detail("press CardDetailInfo.onLoveUpButton", "press DialogPopup.onYes", "wait 10", "screen", "press DialogPopup.onYes",
            "press CardDetailInfo.onLoveUpButton", "press DialogPopup.onYes", "wait 10", "screen", "press DialogPopup.onYes",
            "press CardDetailInfo.onRenameButton", "type ながいながいながーいなまえ", "press UserCatNameInputWindow.ToWindowCheckInputUserCatName",
            "screen", "press DialogPopup.onYes", "type ユキ", "press UserCatNameInputWindow.ToWindowCheckInputUserCatName",
            "press UserCatNameInputConfirmWindow.ToWindowSendInputUserCatName", "press UserCatNameInputResultWindow.Close", "wait 100", "screen");
        using (play)
        {
            Assert.Contains("labelMessage: シロの親愛度が上がったにゃ！", output);
            Assert.Contains("labelMessage: 親愛度は最大です", output);
            Assert.Contains("labelMessage: 名前は10文字以内にしてほしいにゃ！", output);
            Assert.Equal(1, Count(play.ServerLog, "CameraLot/sendUserCatName 200"));
            string screen = Play.LastScreen(output);
            Assert.Contains("love: 100", screen);
            Assert.Contains("cat_name: ユキ", screen);
        }
    }
}
