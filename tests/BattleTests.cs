using System.Collections.Generic;
using System.Linq;
using Xunit;

// Jobs D2 and D5 (shared/jobs.md): a story stage's battle from home, through the player and the
// server stand-in.
public class BattleTests
{
    const string Boot = "wait 200";

    // A registered player past the opening battle, at home (two home tutorials), who takes the
    // first area's first stage with the support friend and the first party.
    static string[] ToStageOne(Play play)
    {
        play.Run(Boot, "tap titleMain", "wait 20", "press StartMain.onWindowAgreementAgree", "type Tama",
            "press StartMain.onWindowUsernameUsernameInput", "press StartMain.onWindowConfirmYES", "wait 200");
        play.SetPref("tutorial_OPENING_BATTLE", 1);
        return new[]
        {
            Boot, "tap titleMain", "wait 300", "tap Tutorial", "tap Tutorial", "tap ButtonBattle", "wait 100",
            "tap areaPosPrefab(Clone)", "wait 100", "tap selectStageButton(Clone)", "wait 100",
            "tap SelectFriendButtonPrefab(Clone)", "wait 100", "tap storyOkButton(Clone)", "wait 300", "screen",
        };
    }

    // One wave: start the attack phase, then stroke the big cat (from its middle to its star) until
    // the gauge fills and the cat attacks; tutorials on the way are read and closed.
    static IEnumerable<string> Wave()
    {
        yield return "tap startButton(Clone)";
        for (int i = 0; i < 8; i++)
        {
            yield return "tap bigCatPrefab(Clone)";
            yield return "hold 60 starRange";
            yield return "tap Tutorial";
        }
    }

    [Fact]
    public void D2_D5_StrokingTheCatWinsBothWavesThenRewardsFriendRequestResultAndTheNewCat()
    {
        using var play = new Play();
        var commands = ToStageOne(play).Concat(new[] { "tap Tutorial" }).Concat(Wave()).Concat(new[] { "wait 300" })
            .Concat(Wave()).Concat(new[] { "wait 300", "tap clear(Clone)", "wait 30", "screen", "tap buttonYes", "wait 300",
                "tap buttonNext", "wait 100", "screen" });
        string output = play.Run(commands.ToArray());
        string[] screens = output.Split("> screen");
        Assert.Contains("scene: battle", screens[1]);
        // The wave's HP is kept, the win is rewarded and the support player is asked to be a friend.
        Assert.Contains("Battle/hpUpdate 200", play.ServerLog);
        Assert.Contains("Battle/result 200", play.ServerLog);
        Assert.Contains("playerName: ハチ", screens[2]);
        Assert.Contains("Friend/applyFriend 200", play.ServerLog);
        Assert.Contains("friendID/3", output);
        // The second wave's dog dropped a cat: it is born (the battle's UI intact until then).
        Assert.Contains("scene: birth", screens[3]);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void D2_FirstBattleOfStageOneOffersNeitherAutoNorThePauseMenu()
    {
        using var play = new Play();
        string output = play.Run(ToStageOne(play).Concat(new[] { "tap Tutorial", "tap buttonAutoOn", "tap buttonBattleMenu" }).ToArray());
        Assert.Contains("scene: battle", Play.LastScreen(output));
        Assert.Contains("error: no active object buttonAutoOn", output);
        Assert.Contains("error: no active object buttonBattleMenu", output);
    }
}
