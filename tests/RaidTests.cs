using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Job D8 (shared/jobs.md): the raid boss from home's raid panel, through the player and the server
// stand-in, with the raid of data/raid.json on, `paw` paw points left and `can` cans.
public class RaidTests
{
    const string Boot = "wait 200";

    static (Play play, string output) Home(int can, int paw, int hp, params string[] commands)
    {
        var play = new Play(data =>
        {
            string file = Path.Combine(data, "raid.json");
            JsonNode raid = JsonNode.Parse(File.ReadAllText(file));
            raid["raid"]["on"] = true;
            raid["raid"]["UserRaidNPData"]["nikukyu_point"] = paw;
            raid["raid"]["UserRaidAppearData"][0]["left_hp"] = hp;
            File.WriteAllText(file, raid.ToJsonString());
            file = Path.Combine(data, "player.json");
            JsonNode player = JsonNode.Parse(File.ReadAllText(file));
            player["user"]["can"] = can;
            File.WriteAllText(file, player.ToJsonString());
        });
        play.Run(Boot);
        foreach (string t in new[] { "OPENING_BATTLE", "HOME_NADE", "HOME_NADE_2", "HOME_PARTY" }) play.SetPref("tutorial_" + t, 1);
        return (play, play.Run(new[] { Boot, "tap titleMain", "wait 300", "press RaidInfoPanel.OpenRaidEnemyWindow", "wait 5" }.Concat(commands).ToArray()));
    }

    // The found raid, its reward table, its damage log; help asked, paw points healed with a can,
    // the cost window closed and the boss picked again, then the support friends to pick.
    [Fact]
    public void D8_FoundRaidRewardsHelpAndACanHealsPawPoints()
    {
        var (play, output) = Home(3, 0, 320, "screen", "press RaidEnemyWindow.OpenRaidRewardWindow", "wait 5", "screen", "press RaidRewardWindow.Close",
            "tap raidEnemyItemPrefab(Clone)", "wait 10", "screen", "press RaidCostWindow.SendHelpForFriend", "wait 10", "screen", "press DialogPopup.onYes",
            "press RaidCostWindow.OpenRaidFriendWindowForMaxCost", "screen", "press DialogPopup.onYes", "wait 10",
            "press RaidCostWindow.Close", "wait 5", "tap raidEnemyItemPrefab(Clone)", "wait 10",
            "press RaidCostWindow.OpenRaidFriendWindowForMaxCost", "wait 30", "screen");
        using (play)
        {
            string[] s = output.Split("> screen");
            Assert.Contains("appearNameText: ボスいぬ", s[1]);
            Assert.Contains("hpText: 320/500", s[1]);
            Assert.Contains("rewardLvText: 発見てきLv1で", s[1]);
            Assert.Contains("PointText: 発見 Lv3 撃破", s[2]);
            Assert.Contains("CountText: ×10", s[2]);
            Assert.Contains("damageText: 180ダメージ", s[3]);
            Assert.Contains("フレンドに応援を送ったにゃ！", s[4]);
            Assert.Contains("UserRaidStatus:3", output);
            Assert.Contains("にくきゅうポイントが0だにゃ！", s[5]);
            Assert.Contains("can_num:2", output);
            Assert.Contains("playerName: ハチ", s[6]);
            Assert.Contains("Home/getRaidFriendInfo 200", play.ServerLog);
        }
    }

    // No paw points and no cans: the shop is offered and nothing is healed.
    [Fact]
    public void D8_NoCansToHealPawPoints()
    {
        var (play, output) = Home(0, 0, 320, "tap raidEnemyItemPrefab(Clone)", "wait 10", "press RaidCostWindow.OpenRaidFriendWindowForMinCost",
            "press DialogPopup.onYes", "wait 10", "screen");
        using (play)
        {
            Assert.Contains("猫缶がないのにゃあ", Play.LastScreen(output));
            Assert.DoesNotContain("raidCanHeal", play.ServerLog);
        }
    }

    // A friend picked for the most paw points (healed by a can): the member window starts the raid
    // fight against the found boss at its HP, with the long time limit.
    [Fact]
    public void D8_FriendPickedMemberWindowStartsTheRaidFight()
    {
        var (play, output) = Home(3, 0, 320, "tap raidEnemyItemPrefab(Clone)", "wait 10", "press RaidCostWindow.OpenRaidFriendWindowForMaxCost",
            "press DialogPopup.onYes", "wait 10", "press RaidCostWindow.OpenRaidFriendWindowForMaxCost", "wait 30",
            "tap raidFriendWindowItemPrefab(Clone)", "wait 30", "screen", "tap storyOkButtonPrefab(Clone)", "wait 100", "screen");
        using (play)
        {
            string[] s = output.Split("> screen");
            Assert.Contains("playerName: ハチ", s[1]);
            Assert.Contains("skillName: 水の力", s[1]);
            Assert.Contains("scene: battle", s[2]);
            Assert.Contains("scriptLabel: 180", s[2]);
            Assert.Contains("raid_left_hp:320", output);
            Assert.Contains("enemy_id:201", output);
            Assert.Contains("Battle/init 200", play.ServerLog);
        }
    }

    // Two paw points are too few for the most: the heal is offered, declined, and the least cost
    // fights with the short time limit.
    [Fact]
    public void D8_TooFewPawPointsForTheMostCost()
    {
        var (play, output) = Home(0, 2, 320, "tap raidEnemyItemPrefab(Clone)", "wait 10", "press RaidCostWindow.OpenRaidFriendWindowForMaxCost", "screen",
            "press DialogPopup.onNo", "wait 10", "press RaidCostWindow.OpenRaidFriendWindowForMinCost", "wait 30",
            "tap raidFriendWindowItemPrefab(Clone)", "wait 30", "tap storyOkButtonPrefab(Clone)", "wait 100", "screen");
        using (play)
        {
            string[] s = output.Split("> screen");
            Assert.Contains("にくきゅうポイントが2だにゃ！", s[1]);
            Assert.Contains("scriptLabel: 60", s[2]);
            Assert.DoesNotContain("raidCanHeal", play.ServerLog);
        }
    }

    // The boss (30 HP left) is beaten in the first attack: its reward (cans) and then the damage as
    // ranking points are shown before the battle's result.
    [Fact]
    public void D8_BossBeatenShowsRewardThenRankingPoints()
    {
        var strokes = new List<string> { "tap startButton(Clone)" };
        for (int i = 0; i < 6; i++) strokes.AddRange(new[] { "tap bigCatPrefab(Clone)", "hold 60 starRange", "tap Tutorial" });
        var (play, output) = Home(3, 3, 30, new[] { "tap raidEnemyItemPrefab(Clone)", "wait 10", "press RaidCostWindow.OpenRaidFriendWindowForMaxCost", "wait 30",
            "tap raidFriendWindowItemPrefab(Clone)", "wait 30", "tap storyOkButtonPrefab(Clone)", "wait 300" }.Concat(strokes)
            .Concat(new[] { "wait 300", "tap Panel", "wait 30", "screen", "tap Panel", "wait 100", "screen" }).ToArray());
        using (play)
        {
            string[] s = output.Split("> screen");
            Assert.Contains("timesText: 討伐報酬", s[1]);
            Assert.Contains("text: 猫缶×3", s[1]);
            Assert.Contains("pointText: +30", s[2]);
            Assert.Contains("Battle/result 200", play.ServerLog);
        }
    }
}
