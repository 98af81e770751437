using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Job D8 (shared/jobs.md): the raid boss from home's raid panel, through the player and the server
// stand-in, with the raid of data/raid.json on (no paw points left) and `can` cans.
public class RaidTests
{
    const string Boot = "wait 200";

    static (Play play, string output) Home(int can, params string[] commands)
    {
        var play = new Play(data =>
        {
            string file = Path.Combine(data, "raid.json");
            JsonNode raid = JsonNode.Parse(File.ReadAllText(file));
            raid["raid"]["on"] = true;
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
    // then the support friends to pick.
    [Fact]
    public void D8_FoundRaidRewardsHelpAndACanHealsPawPoints()
    {
        var (play, output) = Home(3, "screen", "press RaidEnemyWindow.OpenRaidRewardWindow", "wait 5", "screen", "press RaidRewardWindow.Close",
            "tap raidEnemyItemPrefab(Clone)", "wait 10", "screen", "press RaidCostWindow.SendHelpForFriend", "wait 10", "screen", "press DialogPopup.onYes",
            "press RaidCostWindow.OpenRaidFriendWindowForMaxCost", "screen", "press DialogPopup.onYes", "wait 10",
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
        var (play, output) = Home(0, "tap raidEnemyItemPrefab(Clone)", "wait 10", "press RaidCostWindow.OpenRaidFriendWindowForMinCost",
            "press DialogPopup.onYes", "wait 10", "screen");
        using (play)
        {
            Assert.Contains("猫缶がないのにゃあ", Play.LastScreen(output));
            Assert.DoesNotContain("raidCanHeal", play.ServerLog);
        }
    }
}
