/*
 * Runs story-mode scenarios on one Play per test, built from two shared command lists: Register
 * creates a player, and ToStory starts again and walks from the title to the story map. Registered
 * runs Register and then marks the opening battle as done, so that ToStory's start reaches home.
 * Tests that need other data build Play through With, passing a file name and a change to that
 * file's JSON. Several tests split the output at each screen command and check the pieces in
 * order, along with the server log.
 */
using Xunit;

// Jobs A4 and D1 (shared/jobs.md), from the start through the player and the server stand-in.
public class StoryTests
{
    const string Boot = "wait 200";

    /// <summary>
    /// These are the same new-player steps as in the start tests, but with a longer final wait; A4
    /// continues straight from here to the opening battle's start button.
    /// </summary>
    static readonly string[] Register =
    {
        Boot, "tap titleMain", "wait 20", "press StartMain.onWindowAgreementAgree", "type Tama",
        "press StartMain.onWindowUsernameUsernameInput", "press StartMain.onWindowConfirmYES", "wait 200",
    };

    // A registered player past the opening battle; starting again leads home, through its three
    // first-visit tutorials, and on to the story map.
    static readonly string[] ToStory =
    {
        Boot, "tap titleMain", "wait 300", "tap Tutorial", "wait 20", "tap Tutorial", "wait 20", "tap Tutorial", "wait 20",
        "tap ButtonBattle", "wait 100",
    };

    /// <summary>
    /// The preference comes after Register, because Register itself ends on the way into the
    /// opening battle, as A4 relies on.
    /// </summary>
    static void Registered(Play play)
    {
        play.Run(Register);
        play.SetPref("tutorial_OPENING_BATTLE", 1);
    }

    [Fact]
    public void A4_OpeningBattleEndsOnStageOneAndTheNextStartGoesHome()
    {
        using var play = new Play();
        // The gauge starts full: attack, then super-nadenade time until it runs out.
        string output = play.Run([.. Register, "tap startButton(Clone)", "wait 30", "tap Tutorial", "wait 10",
            "tap buttonSnt", "wait 600", "screen"]);
        Assert.Contains("Battle/opningInit 200", play.ServerLog);
        Assert.Contains("Battle/init 200", play.ServerLog);
        // The stage id is looked for in the whole output, not in the server log.
        Assert.Contains("stageID/1", output);
        Assert.Contains("scene: battle", Play.LastScreen(output));
        // The opening battle sets this preference in the prefs file itself, so the next start goes
        // home without SetPref.
        Assert.Matches("\"tutorial_OPENING_BATTLE\":\\s*1", System.IO.File.ReadAllText(play.PrefsFile));

        output = play.Run(Boot, "tap titleMain", "wait 300", "screen");
        Assert.Contains("scene: home", Play.LastScreen(output));
    }

    [Fact]
    public void D1_AreaStageFriendAndPartyStartTheStagesBattle()
    {
        using var play = new Play();
        Registered(play);
        // The first area, its first stage's clear rewards (a long press), the stage, the last
        // support friend (ハチ), the second party and back to the first, OK.
        string output = play.Run([.. ToStory, "tap areaPosPrefab(Clone)", "wait 100", "hold 90 selectStageButton(Clone)", "wait 30", "screen",
            "press StageClearRewardWindow.Close", "wait 10", "tap selectStageButton(Clone)", "wait 100", "screen", "tap SelectFriendButtonPrefab(Clone)", "wait 100", "screen",
            "tap RoomIcon2", "wait 20", "screen", "tap RoomIcon1", "wait 20", "screen", "tap storyOkButton(Clone)", "wait 100", "screen"]);
        // screens[0] is everything before the first screen command, so screens[1] to screens[6]
        // are the six screens in the order they were taken.
        string[] screens = output.Split("> screen");
        Assert.Contains("stageName: 原っぱの入口", screens[1]);
        // The long press opened the stage's clear rewards: the first clear gives 100 bells, with
        // each field on its own indented line.
        Assert.Contains("ClearTimeText: 1回目\n  ItemNameText: ベル\n  CountText: ×100", screens[1]);
        // After the rewards window is closed, a normal tap goes on to friend selection, which
        // shows no reward lines.
        Assert.DoesNotContain("ClearTimeText", screens[2]);
        Assert.Contains("playerName: ミケ", screens[2]);
        Assert.Contains("catHp: 100 / 100", screens[3]);
        Assert.Contains("skillName: コンボアップ", screens[3]);
        // The second party's icon shows シロ (30 of 90 HP); the first's brings the first party back.
        Assert.Contains("catHp: 30 / 90", screens[4]);
        Assert.DoesNotContain("catHp: 30 / 90", screens[5]);
        Assert.Contains("scene: battle", screens[6]);
        Assert.Contains("stageID/1", output);
        // The chosen friend's id is also checked in the whole output.
        Assert.Contains("friendID/3", output);
        Assert.Contains("Story/getStageDataBelongToArea 200", play.ServerLog);
    }

    [Fact]
    public void D1_PartyNotMeetingTheStagesConditionIsRefused()
    {
        using var play = new Play();
        Registered(play);
        // The event stage takes white cats only; the party is a brown and a black cat.
        string output = play.Run([.. ToStory, "tap areaPosForEventPrefab(Clone)", "wait 100",
            "tap selectStageButton(Clone)", "wait 100", "tap SelectFriendButtonPrefab(Clone)", "wait 100", "tap storyOkButton(Clone)", "wait 30", "screen",
            "press DialogPopup.onNo", "wait 10", "screen"]);
        // The refusal is checked in the whole output, because the last screen is taken after the
        // dialog is dismissed, when the map shows again.
        Assert.Contains("パーティが条件に合っていないにゃ。", output);
        Assert.Contains("scene: story", Play.LastScreen(output));
        Assert.DoesNotContain("Battle/init", play.ServerLog);
    }

    [Fact]
    public void D1_ACatWithoutHpInThePartyIsRefused()
    {
        // The first cat's HP is set to zero, so the same party that D1 takes into battle is now
        // refused.
        using var play = Play.With("player.json", player => player["cats"][0]["cat_hp"] = 0);
        Registered(play);
        string output = play.Run([.. ToStory, "tap areaPosPrefab(Clone)", "wait 100", "tap selectStageButton(Clone)", "wait 100",
            "tap SelectFriendButtonPrefab(Clone)", "wait 100", "tap storyOkButton(Clone)", "wait 30", "screen", "press DialogPopup.onNo", "wait 10", "screen"]);
        Assert.Contains("HP0のにゃんこはつれていけないにゃ。", output);
        Assert.Contains("scene: story", Play.LastScreen(output));
        Assert.DoesNotContain("Battle/init", play.ServerLog);
    }

    [Fact]
    public void D1_AFullBoxIsRefusedBeforeTheMap()
    {
        // Setting the cap to the number of cats owned fills the box; the refusal shows as soon as
        // the map opens, before any area is chosen.
        using var play = Play.With("player.json", player => player["user"]["cat_max"] = player["cats"].AsArray().Count);
        Registered(play);
        string output = play.Run([.. ToStory, "screen", "press DialogPopup.onNo", "wait 10", "tap areaPosPrefab(Clone)"]);
        Assert.Contains("にゃんこの所持数がいっぱいなので出発できないにゃ。", output);
        // Once the dialog is dismissed, the area button is not active, so the final tap only ends
        // in an error.
        Assert.EndsWith("error: no active object areaPosPrefab(Clone)", output.TrimEnd());
    }

    [Fact]
    public void D1_AStageWhosePeriodHasEndedIsRefusedByTheBattleAndGoesHome()
    {
        // Because the period is in the past, selection still goes through; only the battle's start
        // refuses it, and onYes on its dialog leads home.
        using var play = Play.With("story.json", story => story["stages"]["1"]["stage_end_time"] = "2020-01-01 00:00:00");
        Registered(play);
        string output = play.Run([.. ToStory, "tap areaPosPrefab(Clone)", "wait 100", "tap selectStageButton(Clone)", "wait 100",
            "tap SelectFriendButtonPrefab(Clone)", "wait 100", "tap storyOkButton(Clone)", "wait 100", "screen", "press DialogPopup.onYes", "wait 200", "screen"]);
        Assert.Contains("このステージは対象期間外にゃ！", output);
        Assert.Contains("scene: home", Play.LastScreen(output));
    }

    [Fact]
    public void D1_D5_AnEventStagesWinAddsItsPointsAndGivesTheRewardReachedAndTheClearReward_TheAreaListsPointsAndRewards()
    {
        // The festival's stage for any cats; its dog brings 15 points (rewards at 10, and at 30 and every 30 more).
        using var play = Play.With("story.json", story => story["stages"]["101"]["stage_type"] = 0);
        Registered(play);
        // The same steps open the festival's reward window before the battle and again at the end,
        // so the point counter can be compared.
        string[] toFestival = { "tap areaPosForEventPrefab(Clone)", "wait 100", "press AreaInfo.OpenRewardWindow", "wait 30", "screen" };
        string output = play.Run([.. ToStory, .. toFestival, "press RewardWindow.Close", "wait 10", "tap selectStageButton(Clone)", "wait 100",
            "tap SelectFriendButtonPrefab(Clone)", "wait 100", "tap storyOkButton(Clone)", "wait 300", .. BattleFlowTests.Wave(),
            "wait 300", "tap clear(Clone)", "wait 30", "screen", "press EventRewardWindow.OnOk", "wait 30", "screen", "tap clearReward(Clone)", "wait 30", "tap buttonYes", "wait 300",
            "tap buttonNext", "wait 200", "tap ButtonBattle", "wait 100", .. toFestival]);
        // screens[1] to screens[4] are, in order, the reward window before the battle, the win,
        // the first-clear reward and the reward window afterwards.
        string[] screens = BattleFlowTests.Screens(output);
        Assert.Contains("currentCountText: 0", screens[1]);
        Assert.Contains("PointText: ×10\n  ItemNameText: さかな\n  CountText: ×3", screens[1]);
        Assert.Contains("PointText: ×30以上 30毎", screens[1]);
        // The win: 15 points, the 10 points' reward (3 fish) reached and given.
        Assert.Contains("CountText: 15個GET!", screens[2]);
        Assert.Contains("CountText: x3", screens[2]);
        // The item totals after the rewards are checked in the whole output.
        Assert.Contains("fish:8", output);
        // Then the stage's first-clear reward.
        Assert.Contains("timesText: 1回目\n  text: 金のベル×1", screens[3]);
        Assert.Contains("bell_gold:11", output);
        // Opened again, the area shows the 15 points that the single win added.
        Assert.Contains("currentCountText: 15", screens[4]);
    }
}
