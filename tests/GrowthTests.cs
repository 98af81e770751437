/*
 * Exercises a cat's growth menus (items, limit break, love, renaming, evolution, café fruits) and
 * the cat pot's eat and awaken flows, by feeding command lists to Play and checking the transcript
 * and ServerLog. Detail and Pot share a setup: a first boot, four tutorial prefs set, then a
 * second boot whose command list opens the page with the test's commands appended. Detail reaches
 * シロ's page by a long press on the home picture; Pot goes through home's cat button. Count checks
 * how often a server call succeeded, which also proves that a refused action sent no call.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs C6-C14 (shared/jobs.md): growing シロ from her detail page (a long press on her at home),
// through the player and the server stand-in.
public class GrowthTests
{
    const string Boot = "wait 200";

    // A returning player on シロ's detail page; the commands run from there.
    static (Play play, string output) Detail(params string[] commands) => Detail(new Play(), commands);

    /// <summary>
    /// Takes a Play built by the caller, such as one from Play.With with changed player data, so
    /// the change is in place before the first boot.
    /// </summary>
    static (Play play, string output) Detail(Play play, params string[] commands)
    {
        play.Run(Boot);
        foreach (string t in new[] { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY" }) play.SetPref("tutorial_" + t, 1);
        // "hold 230 picParent" is the long press that opens the detail page; the following "tap
        // Tutorial" closes the detail page's tutorial before the test's commands begin.
        return (play, play.Run(new[] { Boot, "tap titleMain", "wait 300", "hold 230 picParent", "wait 60", "tap Tutorial" }.Concat(commands).ToArray()));
    }

    static int Count(string log, string api) => Regex.Matches(log, Regex.Escape(api)).Count;

    [Fact]
    public void C6_TwoKatsuobushiRaiseALevel_AnItemNotOwnedIsRefused()
    {
        // nextItem picks an item the player lacks, so use shows the refusal; backItem then addNum
        // sets two of the first item and use feeds them. Screens: [1] refusal, [2] the preview
        // before use, [3] the result, [4] the detail page after close.
        var (play, output) = Detail("press CardDetailImage.onKyouka", "press ItemUseWindow.nextItem", "press ItemUseWindow.use", "screen",
            "press DialogPopup.onYes", "press ItemUseWindow.backItem", "press PowerUpItemUseNum.addNum", "screen", "press ItemUseWindow.use", "wait 30",
            "tap powerUpEffect(Clone)", "tap powerUpEffect(Clone)", "screen", "press PowerUpResult.close", "wait 100", "screen");
        using (play)
        {
            Assert.Contains("labelMessage: 持ってないにゃ！", output);
            Assert.Contains("labelLvAfter: 2", output.Split("> screen")[2]);
            // The refused use sent nothing, so only the second use reaches the server.
            Assert.Equal(1, Count(play.ServerLog, "PowerUp/exePowerUp 200"));
            Assert.Contains("lv_after: 2", output);
            Assert.Contains("hp_after: 95", output);
            // After close, the detail page shows the new level 2 and attack 115, matching the
            // result's hp_after 95 above.
            string screen = Play.LastScreen(output);
            Assert.Contains("cat_lv: 2", screen);
            Assert.Contains("cat_atk: 115", screen);
        }
    }

    [Fact]
    public void C9_C10_MilkRaisesLoveUntilMax_ATooLongNameIsRefusedThenTheCatIsRenamed()
    {
        // Milk is given twice: the first raises love, the second reports it is already at maximum.
        // Then a too-long name is refused, its dialog is closed, and ユキ is typed, confirmed and
        // sent.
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
            // The refused name never reached the server, so exactly one name is sent.
            Assert.Equal(1, Count(play.ServerLog, "CameraLot/sendUserCatName 200"));
            string screen = Play.LastScreen(output);
            Assert.Contains("love: 100", screen);
            Assert.Contains("cat_name: ユキ", screen);
        }
    }

    [Fact]
    public void C7_AtMaxLevelGoldBellsRaiseTheMaxLevel_ASecondTimeTheyAreShort()
    {
        // The steps from using the chosen items to closing the power-up result; they run twice,
        // once per level-up round.
        string[] feed = { "press ItemUseWindow.use", "wait 30", "tap powerUpEffect(Clone)", "tap powerUpEffect(Clone)", "press PowerUpResult.close", "wait 100" };
        // Round one feeds items up to level 10, then a limit break raises the max to 15
        // (screens[1]). Round two feeds up to 15, and the second limit break is refused for lack
        // of gold bells (screens[2]).
        var (play, output) = Detail(new[] { "press CardDetailImage.onKyouka", "press ItemUseWindow.backItem", "press PowerUpItemUseNum.addNum" }
            .Concat(feed).Concat(new[] { "press CardDetailImage.onKyouka", "press LimitBreakItemUseWindow.use", "wait 100", "screen",
            "press CardDetailImage.onKyouka", "press ItemUseWindow.backItem" }).Concat(feed)
            .Concat(new[] { "press CardDetailImage.onKyouka", "press LimitBreakItemUseWindow.use", "screen" }).ToArray());
        using (play)
        {
            string[] screens = output.Split("> screen");
            Assert.Contains("cat_lv: 10", screens[1]);
            Assert.Contains("cat_max_lv: 15", screens[1]);
            // The refused second limit break sends no call, so one succeeds in total.
            Assert.Equal(1, Count(play.ServerLog, "PowerUp/exeLimitBreak 200"));
            Assert.Contains("cat_lv: 15", screens[2]);
            Assert.Contains("labelBeforeBell: 0", screens[2]);
            Assert.Contains("labelMessage: 金の鈴が足りないにゃ！", screens[2]);
        }
    }

    [Fact]
    public void C8_EvolvingWantsLove_AfterMilkTheCatEvolves()
    {
        // The first evolve is refused for lack of love; after milk the test returns home, reopens
        // the detail page with the same long press, and evolves, waiting on its effect before the
        // final screen.
        var (play, output) = Detail("press CardDetailImage.onSinnka", "press EvoItemUseWindow.use", "screen", "press DialogPopup.onYes",
            "press EvoItemUseWindow.close", "press CardDetailInfo.onLoveUpButton", "press DialogPopup.onYes", "wait 10", "press DialogPopup.onYes",
            "tap buttonReturnPrefab(Clone)", "wait 300", "tap Tutorial", "hold 230 picParent", "wait 60",
            "press CardDetailImage.onSinnka", "press EvoItemUseWindow.use", "wait 150", "tap evolutionPrefab(Clone)", "wait 100", "screen");
        using (play)
        {
            Assert.Contains("labelMessage: 親愛度が足りないにゃ！", output);
            // Only the second attempt calls Evolution, and the last screen shows the evolved
            // stats.
            Assert.Equal(1, Count(play.ServerLog, "Evolution/Evolution 200"));
            string screen = Play.LastScreen(output);
            Assert.Contains("cat_combo_max: 4", screen);
            Assert.Contains("cat_need_exp: 150", screen);
        }
    }

    [Fact]
    public void C13_C14_TheCafeShowsTheFruits_ApplesRaiseTheComboDamageUntilTheyRunShort()
    {
        // The café is opened, its two tutorials closed and the fruit list dumped; one damage-up
        // order is carried out, then a second order of the same kind is refused for lack of fruit.
        var (play, output) = Detail("press ButtonCafe.openCafeMenu", "wait 10", "tap Tutorial", "tap Tutorial", "tap ButtonCafeItemList", "wait 10",
            "screen", "press cafeListController.closePopup", "tap ButtonCafeMenuOrderDamageUp", "press cafeOrderController.exeGrowth", "wait 30",
            "tap happyUpEffect(Clone)", "wait 100", "screen", "tap Tutorial", "tap ButtonCafeMenuOrderDamageUp", "press cafeOrderController.exeGrowth", "screen");
        using (play)
        {
            // These fruit counts come from the list dump; the second order fails after the one on
            // hand is used.
            Assert.Contains("m_FluitNumberList0: 3", output);
            Assert.Contains("m_FluitNumberList1: 1", output);
            // The refused second order sends no call, so one level-up is logged.
            Assert.Equal(1, Count(play.ServerLog, "DeckEdit/executeCafeLevelUp 200"));
            Assert.Contains("m_HappyLevel: 1/2", output);
            Assert.Contains("m_DamageValue: (+5%)", output);
            string screen = Play.LastScreen(output);
            Assert.Contains("m_MyNumLabel: ×1", screen);
            Assert.Contains("labelMessage: 材料が足りないにゃ!", screen);
        }
    }

    [Fact]
    public void C13_TheComboAndDefenseGrowthsAreOrderedEachByItsButton()
    {
        // Builds the steps for one café order from a button suffix: choose the growth, carry it
        // out, and wait through its effect.
        string[] order(string growth) => new[] { "tap ButtonCafeMenuOrder" + growth, "press cafeOrderController.exeGrowth", "wait 30", "tap happyUpEffect(Clone)", "wait 100" };
        // Play.With sets two item counts in player.json before the boot; the two orders then run
        // with a tutorial tap between them.
        var (play, output) = Detail(Play.With("player.json", p => { p["items"]["51"] = 2; p["items"]["52"] = 2; }),
            new[] { "press ButtonCafe.openCafeMenu", "wait 10", "tap Tutorial", "tap Tutorial" }.Concat(order("CountPlus"))
            .Concat(new[] { "tap Tutorial" }).Concat(order("DefenseUp")).Append("screen").ToArray());
        using (play)
        {
            // One call per order, two in all.
            Assert.Equal(2, Count(play.ServerLog, "DeckEdit/executeCafeLevelUp 200"));
            string screen = Play.LastScreen(output);
            Assert.Contains("m_CountPlusValue: (+1)", screen);
            Assert.Contains("m_DefenceValue: (-5%)", screen);
        }
    }

    // A returning player in the cat pot (home's cat button): シロ Lv3 (4, in reserve) and シロ (3, in deck 2).
    static (Play play, string output) Pot(params string[] commands)
    {
        // Same two-stage boot as Detail, but it enters the cat pot from home's cat button and
        // closes two tutorials there.
        var play = new Play();
        play.Run(Boot);
        foreach (string t in new[] { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY" }) play.SetPref("tutorial_" + t, 1);
        return (play, play.Run(new[] { Boot, "tap titleMain", "wait 300", "tap ButtonCat", "tap ButtonCatSelectPot", "wait 30", "tap Tutorial", "tap Tutorial" }
            .Concat(commands).ToArray()));
    }

    [Fact]
    public void C11_TheFirstCatTakesTheSecondsCameraBonus_ASecondPotWantsGoldBells()
    {
        // cat4 then cat3 selects which cat eats and which is eaten; the first pot runs and its
        // result is dumped (screens[1]). The same choice again is refused for lack of gold bells
        // (screens[2]), so exeNekonabe is called once.
        var (play, output) = Pot("tap cat4", "tap cat3", "tap executeButton", "tap okButton", "wait 30", "tap nekonabeEffect(Clone)", "wait 10",
            "screen", "press NekonabeResult.close", "tap cat4", "tap cat3", "tap executeButton", "tap okButton", "screen");
        using (play)
        {
            Assert.Equal(1, Count(play.ServerLog, "DeckEdit/exeNekonabe 200"));
            string[] screens = output.Split("> screen");
            // Carriage returns are removed so the expected "\n"-joined block matches whatever line
            // endings the output has.
            Assert.Contains("hp_before: 30\n  hp_after: 0\n  atk_before: 16\n  atk_after: 0", screens[1].Replace("\r", ""));
            Assert.Contains("labelBeforeBell: 0", screens[2]);
            Assert.Contains("labelMessage: 金の鈴が足りないにゃ！", screens[2]);
        }
    }

    [Fact]
    public void C12_APartyCatCannotBeEaten_TheOtherWayRoundシロAwakes()
    {
        // Awakening with シロ (3) still in the party is refused with a warning (screens[1]). The
        // test then removes the first two party slots, selects in the other order, cat3 then cat4,
        // and the awakening goes through; screens[2] is its result and screens[3] follows close.
        var (play, output) = Pot("tap cat4", "tap cat3", "tap kakuseiButton", "screen", "press DialogPopup.onYes",
            "tap catPos1", "tap removeButton", "tap catPos2", "tap removeButton", "tap cat3", "tap cat4", "tap kakuseiButton", "tap okButton",
            "wait 30", "tap awakeEffect(Clone)", "wait 10", "screen", "press KakuseiResult.close", "wait 10", "screen");
        using (play)
        {
            string[] screens = output.Split("> screen");
            Assert.Contains("labelMessage: 編成中のにゃんこが消えてしまうにゃ。", screens[1]);
            Assert.Equal(1, Count(play.ServerLog, "DeckEdit/exeKakusei 200"));
            Assert.Contains("happyLevel_after: 4", screens[2]);
            Assert.Contains("AwakeLevelText: 1", screens[3]);
            // Once the result is closed, the list no longer shows the eaten Lv3 cat's level.
            Assert.DoesNotContain("textLevel: 3", screens[3]);
        }
    }
}
