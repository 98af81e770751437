using System.Linq;
using Xunit;

// Job D2 (shared/jobs.md): auto on/off, the pause menu's option and back, and a cat's skill window
// in stage 2's battle, through the player and the server stand-in.
public class BattleMoreTests
{
    const string Boot = "wait 200";

    [Fact]
    public void D2_AutoToggles_MenuOptionAndBackResume_SkillCannotBeUsedBeforeItsCountEnds()
    {
        using var play = new Play();
        BattleFlowTests.ClearStageOne(play);
        string output = play.Run(new[] { Boot, "tap titleMain", "wait 300" }.Concat(BattleFlowTests.ToLastStage).Concat(new[] { "tap Tutorial",
            "tap buttonAutoOff", "tap buttonAutoOn", "wait 2", "tap buttonAutoOff", "wait 2", "screen",
            "tap buttonBattleMenu", "tap buttonOption", "tap storySkipCheckBox", "tap ButtonOptionClose", "wait 2", "tap buttonBack", "wait 2", "screen",
            "tap startButton(Clone)", "tap baseCat1", "wait 5", "screen", "tap buttonUse", "tap buttonClose", "wait 5", "screen" }).ToArray());
        string[] parts = output.Split("> screen"), screens = BattleFlowTests.Screens(output);
        // Stage 2 allows auto: the off button shows only while auto is on.
        Assert.Contains("error: no active object buttonAutoOff", parts[0]);
        Assert.Equal(1, parts[0].Split("error:").Length - 1);
        // The menu's option opens and closes; back resumes the battle with its labels.
        Assert.DoesNotContain("error", parts[1]);
        Assert.Contains("strLabel: あと", screens[2]);
        // Tapping the front cat opens its skill window; with its count at 3 there is no use button.
        Assert.Contains("nameLabel: ねこパンチ", screens[3]);
        Assert.Contains("error: no active object buttonUse", parts[3]);
        Assert.DoesNotContain("nameLabel", screens[4]);
        Assert.Contains("Label: 3", screens[4]);
    }

    [Fact]
    public void D2_SkillReadyAfterOneHit_UseHitsTheDogAndTheCountIsBack()
    {
        // Skills ready after one hit.
        using var play = Play.With("master.json", master =>
        {
            foreach (var skill in master["catSkills"].AsObject()) skill.Value["cat_skill_cnt"] = 1;
        });
        // Stage 1's first wave (each cat's count reaches 0), then the second wave's start.
        string output = play.Run(BattleFlowTests.WinStageOne(play).TakeWhile(c => c != "tap startButton(Clone)").Concat(BattleFlowTests.Wave())
            .Concat(new[] { "wait 300", "tap startButton(Clone)", "wait 5", "screen", "tap baseCat1", "wait 5", "screen", "tap buttonUse", "wait 40", "screen" }).ToArray());
        string[] parts = output.Split("> screen"), screens = BattleFlowTests.Screens(output);
        System.Func<string, string, int> count = (screen, line) => screen.Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l, line));
        // Ready: the front cat's count is hidden; tapping it opens its window, and use works.
        Assert.Equal(2, count(screens[1], "strLabel: あと"));
        Assert.Contains("nameLabel: ねこパンチ", screens[2]);
        Assert.DoesNotContain("error", parts[2]);
        Assert.DoesNotContain("Exception", parts[2]);
        // The skill hit the dog (one more damage label) and the count is back.
        Assert.DoesNotContain("nameLabel", screens[3]);
        Assert.Equal(3, count(screens[3], "strLabel: あと"));
        Assert.Equal(count(screens[1], "^  Label: [0-9]+$") + 2, count(screens[3], "^  Label: [0-9]+$"));
    }

    [Fact]
    public void D2_StarsStrokedFromTheBigCatFillTheGauge_ItsButtonStartsSuperNadenadeTimeUntilItRunsOut()
    {
        // A slow first dog: the party lives while the stars are stroked out.
        using var play = Play.With("battle.json", battle => battle["enemies"]["1"]["enemy_wait_table"] = "5000,5000");
        var stars = Enumerable.Repeat(new[] { "hold 200 starHit", "tap Tutorial" }, 14).SelectMany(c => c);
        string output = play.Run(BattleFlowTests.WinStageOne(play).TakeWhile(c => c != "tap startButton(Clone)")
            .Concat(new[] { "tap startButton(Clone)", "tap buttonSnt" }).Concat(stars)
            .Concat(new[] { "tap buttonSnt", "wait 60", "hold 5 starHit", "tap baseCat1", "wait 400", "hold 5 starHit" }).ToArray());
        string time = output.Substring(output.LastIndexOf("> tap buttonSnt"));
        // The button shows once the gauge is full.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "error: no active object buttonSnt"));
        Assert.DoesNotContain("buttonSnt", time.Split('\n')[1]);
        // During the time the big cat is away and a tapped cat attacks; then it is back.
        Assert.Contains("error: no active object starHit", time);
        Assert.Contains("attackFinish", time.Substring(time.IndexOf("> tap baseCat1")));
        Assert.DoesNotContain("error", time.Substring(time.LastIndexOf("> hold")));
    }
}
