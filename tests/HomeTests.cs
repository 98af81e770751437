/*
 * Checks home-screen actions, such as moving between rooms, stroking a cat to heal it, the cat
 * can, the long press into the detail page, the teaser, a reward video and a birthday popup, by
 * running command lists through Play and reading the transcript and ServerLog. Most tests start
 * from Home, reachable unqualified through using static Play. The birthday test builds its own
 * Play with changed master data and runs the two-stage boot itself. Pet is a shared command list,
 * and Count tallies literal matches of an api line in a log.
 */
using static Play;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs B2-B6 and B9 (shared/jobs.md): a returning player at home, whose second room holds シロ
// (30 of 90 HP), through the player and the server stand-in.
public class HomeTests
{
    const string Boot = "wait 200";

    // Strokes over a cat: each lift counts as a swipe frame, 31 of them heal.
    static readonly string[] Pet = Enumerable.Repeat("tap picParent", 33).Append("wait 30").ToArray();

    /// <summary>
    /// Regex.Escape makes the api text match literally; without a status code the pattern counts
    /// every logged call to that api.
    /// </summary>
    static int Count(string log, string api) => Regex.Matches(log, Regex.Escape(api)).Count;

    [Fact]
    public void B2_B3_NextRoomShowsThePettedCatWhoHealsWithANotice()
    {
        // The first room's neighbour is the second room with シロ, so the strokes heal her, and the
        // last screen shows the heal label.
        var (play, output) = Home(new[] { "tap ButtonMoveNext", "wait 90" }.Concat(Pet).Append("screen").ToArray());
        using (play)
        {
            Assert.Contains("Home/nadeHeal 200", play.ServerLog);
            Assert.Contains("Label: +18", Play.LastScreen(output));
            // The heal-time notice is set for the cat of the room on screen.
            Assert.Contains("schedule 3 at", output);
            Assert.Contains("シロの体力が回復したにゃ！", output);
        }
    }

    [Fact]
    public void B2_B3_BackWrapsToTheLastRoomAndPettingAgainWaits()
    {
        // Back wraps round to the same room; the first Pet heals, and the second Pet sends no call
        // and leaves a 0:NN wait label instead.
        var (play, output) = Home(new[] { "tap ButtonMoveBack", "wait 90" }.Concat(Pet).Concat(Pet).Append("screen").ToArray());
        using (play)
        {
            Assert.Contains("シロの体力が回復したにゃ！", output);
            Assert.Equal(1, Count(play.ServerLog, "Home/nadeHeal"));
            Assert.Matches(@"Label: 0:[0-5]\d", Play.LastScreen(output));
        }
    }

    [Fact]
    public void B4_ACanFillsTheHurtCat_NotACatAtFullHp()
    {
        // The can is used on シロ while she is hurt; after the heal she is at full HP, so the second
        // can tap finds no button.
        var (play, output) = Home("tap picParent", "tap buttonCan", "screen", "press DialogPopup.onYes", "wait 30", "screen",
            "tap picParent", "tap buttonCan");
        using (play)
        {
            Assert.Contains("猫缶を使って\nシロを回復するにゃ？", output);
            Assert.Contains("Home/canHeal 200", play.ServerLog);
            string screen = Play.LastScreen(output);
            Assert.Contains("Label: +MAX", screen);
            Assert.Contains("Label: 2", screen);
            // At full HP the can button does not come up.
            Assert.EndsWith("error: no active object buttonCan", output.TrimEnd());
        }
    }

    [Fact]
    public void B5_LongPressOpensTheDetailAndBackGoesHome_AShortPressDoesNot()
    {
        // A 100-frame hold, then a 230-frame hold; exactly one getCatEvolutionCondition shows that
        // only the longer press opened the detail page.
        var (play, output) = Home("hold 100 picParent", "wait 10", "hold 230 picParent", "wait 60", "screen",
            "tap Tutorial", "tap buttonReturnPrefab(Clone)", "wait 300", "screen");
        using (play)
        {
            Assert.Equal(1, Count(play.ServerLog, "Evolution/getCatEvolutionCondition 200"));
            Assert.Contains("DeckEdit/getAllUserCatData 200", play.ServerLog);
            // The detail dump begins at the first "> screen"; everything before it is the boot and
            // the presses.
            string detail = output.Substring(output.IndexOf("> screen"));
            Assert.Contains("scene: detail", detail);
            Assert.Contains("cat_name: シロ", detail);
            Assert.Contains("cat_hp: 30", detail);
            Assert.Contains("scene: home", Play.LastScreen(output));
        }
    }

    [Fact]
    public void B6_NormalTeaserPlaysThenWaits_NoMofumofuOffersTheExchange()
    {
        // The normal teaser is used and its timers are dumped; the mofumofu one is then tapped
        // without stock, and its exchange offer is declined.
        var (play, output) = Home("tap NekojarasiStartButton", "tap NekojarasiUseNormal", "press DialogPopup.onYes", "wait 30", "screen",
            "tap NekojarasiUseMofuMofu", "screen", "press DialogPopup.onNo");
        using (play)
        {
            Assert.Equal(1, Count(play.ServerLog, "Home/exeNekojarasi 200"));
            // The patterns allow a range of digits, since the timers run while the waits pass.
            Assert.Matches(@"m_UsingNormalTimer: 0[23]:\d\d", output);
            Assert.Matches(@"m_WaitingNormalTimer: [23]:\d\d:\d\d", output);
            Assert.Contains("もふもふじゃらしを持ってないにゃ。交換所に行くにゃ？", Play.LastScreen(output));
        }
    }

    [Fact]
    public void B9_AWatchedRewardVideoBringsItsReward_DecliningShowsNothing()
    {
        // The first offer is declined and the second accepted, so only one ad request reaches the
        // ad service and only one reward call is logged.
        var (play, output) = Home("tap ButtonHomeAdvertisement", "press DialogPopup.onNo", "wait 10",
            "tap ButtonHomeAdvertisement", "screen", "press DialogPopup.onYes", "wait 10", "screen");
        using (play)
        {
            Assert.Contains("CM動画を最後まで見ると\n猫缶が貰えるにゃ！", output);
            // This count runs over the transcript, not the server log, because the ad request is
            // logged there.
            Assert.Equal(1, Count(output, "Unity Ads: asked to show an ad"));
            Assert.Equal(1, Count(play.ServerLog, "Advertisement/receiveReward 200"));
            Assert.Contains("labelMessage: 動画を見てくれてありがとうにゃ！\n報酬を受け取ったにゃ！", Play.LastScreen(output));
            Assert.Contains("labelTitle: 猫缶プレゼントにゃ", Play.LastScreen(output));
        }
    }

    [Fact]
    public void B13_ACatsBirthdayIsCelebratedOnceADay()
    {
        // タマ (cat 1, in the party) is born today.
        using var play = Play.With("master.json", master => master["cats"]["1"]["cat_birthday"] = $"{System.DateTime.Now.Month}月{System.DateTime.Now.Day}日");
        play.Run(Boot);
        foreach (string t in new[] { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY" }) play.SetPref("tutorial_" + t, 1);
        // The popup shows on the first screen and is gone after it is closed.
        string output = play.Run(Boot, "tap titleMain", "wait 300", "screen", "tap ButtonBirthdayPopupClose", "wait 10", "screen");
        Assert.Contains("今日はタマの誕生日！", output.Substring(output.IndexOf("> screen")));
        Assert.DoesNotContain("誕生日！", Play.LastScreen(output));
        // The same day again: no popup.
        output = play.Run(Boot, "tap titleMain", "wait 300", "screen");
        Assert.DoesNotContain("誕生日！", Play.LastScreen(output));
    }
}
