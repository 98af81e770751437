using System.Collections.Generic;
using System.Linq;
using Xunit;

// Jobs D3, D4, D6 and D7 (shared/jobs.md): after a story battle, through the player and the server
// stand-in. Stage 1 (two waves, each dog drops a cat) has an epilogue; stage 2 (a strong boss
// dog) has a prologue and is offered once stage 1 is cleared.
public class BattleFlowTests
{
    const string Boot = "wait 200";

    // A registered player past the opening battle, at home (two home tutorials), who takes stage 1
    // and wins both waves, the clear, the friend request and the result.
    internal static string[] WinStageOne(Play play)
    {
        play.Run(Boot, "tap titleMain", "wait 20", "press StartMain.onWindowAgreementAgree", "type Tama",
            "press StartMain.onWindowUsernameUsernameInput", "press StartMain.onWindowConfirmYES", "wait 200");
        play.SetPref("tutorial_OPENING_BATTLE", 1);
        return new[] { Boot, "tap titleMain", "wait 300", "tap Tutorial", "tap Tutorial" }.Concat(ToLastStage).Concat(new[] { "tap Tutorial" })
            .Concat(Wave()).Concat(new[] { "wait 300" }).Concat(Wave())
            .Concat(new[] { "wait 300", "tap clear(Clone)", "wait 30", "tap buttonYes", "wait 300", "tap buttonNext", "wait 100" }).ToArray();
    }

    // From home: the first area, its newest stage, the last support friend, OK.
    internal static readonly string[] ToLastStage =
    {
        "tap ButtonBattle", "wait 100", "tap areaPosPrefab(Clone)", "wait 100", "tap selectStageButton(Clone)", "wait 100",
        "tap SelectFriendButtonPrefab(Clone)", "wait 100", "tap storyOkButton(Clone)", "wait 300",
    };

    internal static IEnumerable<string> Wave()
    {
        yield return "tap startButton(Clone)";
        for (int i = 0; i < 8; i++)
        {
            yield return "tap bigCatPrefab(Clone)";
            yield return "hold 60 starRange";
            yield return "tap Tutorial";
        }
    }

    // Stage 1 won, both cats born (the love tutorial read), the epilogue read, home.
    internal static string ClearStageOne(Play play) =>
        play.Run(WinStageOne(play).Concat(new[] { "wait 60", "tap Tutorial", "tap buttonNext", "wait 100", "wait 60", "tap buttonNext", "wait 100", "screen" }).ToArray());

    // What each `screen` printed.
    internal static string[] Screens(string output) => output.Split("> screen").Select(p => p.Split("\n> ")[0]).ToArray();

    [Fact]
    public void D6_BothDroppedCatsAreBornOneAfterTheOther_NextWaitsForTheTutorial()
    {
        using var play = new Play();
        string output = play.Run(WinStageOne(play).Concat(new[] { "wait 60", "screen", "tap buttonNext", "screen", "tap buttonNext", "wait 100",
            "screen", "wait 60", "tap buttonNext", "wait 100", "screen" }).ToArray());
        // Each part: a screen, then the commands up to the next screen and what they printed.
        string[] parts = output.Split("> screen"), screens = Screens(output);
        Assert.Contains("scene: birth", screens[1]);
        Assert.Contains("Label: タマ", screens[1]);
        Assert.Contains("[tutorial TUTORIAL_CAT_LOVE]", screens[1]);
        // A tap while the tutorial is open only closes it.
        Assert.Contains("Label: タマ", screens[2]);
        Assert.DoesNotContain("[tutorial", screens[2]);
        Assert.DoesNotContain("birthConnect", parts[0] + parts[1]);
        // Next: the second cat, through birthConnect; then the stage's epilogue, then home.
        Assert.Contains("Loading scene birthConnect", parts[2]);
        Assert.Contains("Label: シロ", screens[3]);
        Assert.Contains("scene: home", screens[4]);
    }

    [Fact]
    public void D7_EpilogueAfterTheFirstClearGoesHome_PrologueBeforeStageTwoGoesToItsBattle()
    {
        using var play = new Play();
        string first = ClearStageOne(play);
        // Stage 1 has no prologue: its battle comes at once; its epilogue (from the server) after the births.
        Assert.DoesNotContain("/prologue/stage_1/", first);
        Assert.Matches(@"Utage: played http://127\.0\.0\.1:\d+/tsv/epilogue/stage_1/Boot\.tsv", first);
        Assert.Contains("scene: home", Play.LastScreen(first));
        string output = play.Run(new[] { Boot, "tap titleMain", "wait 300" }.Concat(ToLastStage).Concat(new[] { "screen" }).ToArray());
        Assert.Matches(@"Utage: played http://127\.0\.0\.1:\d+/tsv/prologue/stage_2/Boot\.tsv", output);
        Assert.True(output.IndexOf("Loading scene scenario1") < output.IndexOf("Loading scene battle"));
        Assert.Contains("scene: battle", Play.LastScreen(output));
    }

    // Stage 2 from home: the boss dog hits the front cat twice (a full cat keeps 1 HP), then the
    // next cat is swapped in, until all three are beaten; the continue offer comes with its tutorial.
    internal static string[] LoseStageTwo(Play play)
    {
        ClearStageOne(play);
        return new[] { Boot, "tap titleMain", "wait 300" }.Concat(ToLastStage).Concat(new[] { "tap Tutorial" }).Concat(BeatenByTheBoss)
            .Concat(new[] { "tap Tutorial" }).ToArray();
    }

    // The fight started, the three cats beaten one after the other, the continue offer on screen.
    static readonly string[] BeatenByTheBoss = { "tap startButton(Clone)", "wait 600", "tap baseCat2", "wait 600", "tap baseCat3", "wait 600", "screen" };

    [Fact]
    public void D3_ContinueWithACanRevivesThePartyAndTheBattleGoesOn()
    {
        using var play = new Play();
        string output = play.Run(LoseStageTwo(play).Concat(new[] { "tap buttonYes", "wait 120", "screen", "tap startButton(Clone)" }).ToArray());
        string[] parts = output.Split("> screen"), screens = Screens(output);
        Assert.Contains("num: 3", screens[1]);
        Assert.Contains("[tutorial BATTLE_CONTINUE]", screens[1]);
        // One of the 3 cans is used and the battle goes on: the start button is back.
        Assert.Contains("Battle/rebirth 200", play.ServerLog);
        Assert.Contains("itemType/1", parts[1]);
        Assert.Contains("can:2", parts[1]);
        Assert.Contains("scene: battle", screens[2]);
        Assert.DoesNotContain("num:", screens[2]);
        Assert.DoesNotContain("error", parts[2]);
    }

    [Fact]
    public void D3_WithoutCansAFishContinues_WithoutFishTheQuickShopOpensAndAnUnpaidPurchaseLeavesTheContinue()
    {
        using var play = Play.With("player.json", player => { player["user"]["can"] = 0; player["user"]["fish"] = 1; });
        string output = play.Run(LoseStageTwo(play).Concat(new[] { "tap buttonYes", "wait 120" }).Concat(BeatenByTheBoss).Concat(new[] {
            "tap buttonYes", "wait 30", "tap buy1", "wait 10", "screen",
            "press DialogPopup.onYes", "tap btnClose", "wait 10", "screen", "tap buttonNo", "wait 60", "tap lose(Clone)", "wait 30" }).ToArray());
        string[] parts = output.Split("> screen"), screens = Screens(output);
        // The one fish is used.
        Assert.Contains("num: 1", screens[1]);
        Assert.Contains("itemType/2", parts[1]);
        Assert.Contains("fish:0", parts[1]);
        // No fish left: yes opens the quick shop; the store does not take the money.
        Assert.Contains("num: 0", screens[2]);
        Assert.Contains("LabelItem: おさかな×10", screens[3]);
        Assert.Contains("labelMessage: キャンセルしたにゃ！", screens[3]);
        Assert.Contains("Shop/deletePayloadID 200", play.ServerLog);
        // Closed, the continue is back and no still loses.
        Assert.DoesNotContain("LabelItem", screens[4]);
        Assert.Contains("num: 0", screens[4]);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(play.ServerLog, "Battle/rebirth"));
        Assert.Contains("Battle/lose 200", play.ServerLog);
    }

    [Fact]
    public void D3_DecliningTheContinueLosesAndGoesHome()
    {
        using var play = new Play();
        string output = play.Run(LoseStageTwo(play).Concat(new[] { "tap buttonNo", "wait 60", "tap lose(Clone)", "wait 100", "screen" }).ToArray());
        Assert.DoesNotContain("Battle/rebirth", play.ServerLog);
        Assert.Contains("Battle/lose 200", play.ServerLog);
        Assert.Contains("scene: home", Play.LastScreen(output));
    }

    [Fact]
    public void D4_RetireFromTheMenuLosesAndGoesHome_CancellingKeepsTheBattle()
    {
        using var play = new Play();
        ClearStageOne(play);
        string output = play.Run(new[] { Boot, "tap titleMain", "wait 300" }.Concat(ToLastStage).Concat(new[] { "tap Tutorial",
            "tap buttonBattleMenu", "tap buttonRetire", "screen", "press DialogPopup.onNo", "wait 100", "screen",
            "tap buttonRetire", "press DialogPopup.onYes", "wait 200", "tap lose(Clone)", "wait 100", "screen" }).ToArray());
        string[] parts = output.Split("> screen"), screens = Screens(output);
        Assert.Contains("本当にあきらめるにゃ？", screens[1]);
        Assert.Contains("scene: battle", screens[2]);
        Assert.DoesNotContain("[dialog", screens[2]);
        Assert.DoesNotContain("op=lose", parts[0] + parts[1]);
        Assert.Contains("Battle/lose 200", play.ServerLog);
        Assert.Contains("scene: home", screens[3]);
    }
}
