// Stands in for the game server's Story APIs: the story map's areas, each area's stages, their
// enemies and rewards, and the support friends (data/story.json over data/battle.json's stages).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Story
{
    static readonly string[] EnemyKeys =
        { "enemy_id", "enemy_element", "enemy_weapon", "enemy_hp", "enemy_atk", "enemy_get_exp", "enemy_wait_table", "enemy_skill_table" };

    static JsonObject Clears => Game.Player["stage_clears"]?.AsObject() ?? new JsonObject();

    // DATA_STAGE: the battle stage (battle.json) with its story fields (story.json).
    static JsonObject[] Stages() => Game.Master["stages"].AsObject().Select(pair =>
    {
        JsonObject s = Game.Master["battleStages"][pair.Key]?.DeepClone().AsObject() ?? new JsonObject();
        foreach (var f in pair.Value.AsObject()) s[f.Key] = f.Value.DeepClone();
        return s;
    }).ToArray();

    // deck_no (0-based) -> the party cats, all areas, the player's cleared areas and stages.
    public static JsonObject getSceneStartData(Post post)
    {
        JsonObject clears = Clears;
        var userStages = new JsonArray(clears.Select(c => (JsonNode)new JsonObject
        {
            ["user_id"] = Game.User["user_id"].DeepClone(), ["stage_id"] = int.Parse(c.Key), ["stage_clear_times"] = c.Value.DeepClone(),
            ["create_time"] = "", ["last_update_time"] = "",
        }).ToArray());
        // An area the player has cleared a stage of; it is clear when all its stages are.
        var userAreas = new JsonArray(Stages().GroupBy(s => (int)s["area_id"])
            .Where(g => g.Any(s => clears.ContainsKey(s["stage_id"].ToString()))).Select(g => (JsonNode)new JsonObject
            {
                ["user_id"] = Game.User["user_id"].DeepClone(), ["area_id"] = g.Key, ["create_time"] = "", ["last_update_time"] = "",
                ["area_is_clear"] = g.All(s => clears.ContainsKey(s["stage_id"].ToString())) ? 1 : 0,
            }).ToArray());
        return Game.Ok(new JsonObject
        {
            ["UserCatDeck"] = new JsonArray(Game.Cats.Where(c => (int)c["deck_no"] > 0).Select(c => (JsonNode)DeckEdit.UserCat(c.AsObject())).ToArray()),
            ["AllAreaData"] = Game.Master["areas"].DeepClone(),
            ["UserAreaData"] = userAreas,
            ["UserStageData"] = userStages,
            ["LeaderSkillData"] = new JsonArray(Game.Master["leaderSkills"].AsObject().Select(p => p.Value.DeepClone()).ToArray()),
            ["isCatCountOverflow"] = Game.Cats.Count >= (int)Game.User["cat_max"],
            ["existNowRanking"] = Game.Master["ranking"]?["now"] != null, ["existOldRanking"] = Game.Master["ranking"]?["old"] != null, ["existRankingReward"] = Game.Master["ranking"] != null,
        });
    }

    // areaID -> the area's stages with their enemies and rewards, and the support friends.
    public static JsonObject getStageDataBelongToArea(Post post)
    {
        int area = int.TryParse(post.GetValueOrDefault("areaID", ""), out int a) ? a : 0;
        JsonObject[] stages = Stages().Where(s => (int)s["area_id"] == area).ToArray();
        var enemies = new JsonArray();
        foreach (JsonObject s in stages)
        {
            JsonArray battles = s["battles"].AsArray();
            for (int b = 0; b < battles.Count; b++)
                for (int n = 0; n < battles[b].AsArray().Count; n++)
                {
                    JsonObject e = Game.Master["enemies"][battles[b][n].ToString()].AsObject();
                    var row = new JsonObject { ["stage_id"] = s["stage_id"].DeepClone(), ["battle_id"] = b + 1, ["enemy_no"] = n + 1 };
                    foreach (string k in EnemyKeys) row[k] = e[k].DeepClone();
                    row["drop_cat_table"] = (e["drop_status"]?["drop_cat_id"] ?? 0).ToString();
                    enemies.Add(row);
                }
            s.Remove("battles");
        }
        var ids = stages.Select(s => (int)s["stage_id"]).ToList();
        JsonArray friends = Game.Master["supportFriends"].AsArray(), eventRewards = EventRewards(area);
        return Game.Ok(new JsonObject
        {
            ["StageData"] = new JsonArray(stages.Cast<JsonNode>().ToArray()),
            ["StageEnemyData"] = enemies,
            ["StageRewardData"] = new JsonArray(Game.Master["stageRewards"].AsArray().Where(r => ids.Contains((int)r["stage_id"])).Select(r => r.DeepClone()).ToArray()),
            ["FriendData"] = friends.DeepClone(),
            ["FriendLeaderSkillData"] = new JsonArray(friends.Select(f => Game.Master["leaderSkills"][f["cat_leader_skill_id"].ToString()].DeepClone()).ToArray()),
            ["EventPointRewardData"] = eventRewards, ["UserEventPointData"] = eventRewards == null ? null : EventPoints(area, 0),
        });
    }

    // An event area's point rewards (story.json), null for other areas.
    internal static JsonArray EventRewards(int area)
    {
        JsonNode[] rewards = Game.Master["eventPointRewards"].AsArray().Where(r => (int)r["area_id"] == area).Select(r => r.DeepClone()).ToArray();
        return rewards.Length == 0 ? null : new JsonArray(rewards);
    }

    // The player's points in an event area, after adding these.
    internal static JsonObject EventPoints(int area, int add)
    {
        JsonObject points = (Game.Player["event_points"] ??= new JsonObject()).AsObject();
        points[area.ToString()] = ((int?)points[area.ToString()] ?? 0) + add;
        return new JsonObject { ["user_id"] = Game.User["user_id"].DeepClone(), ["area_id"] = area, ["event_point"] = (int)points[area.ToString()] };
    }
}
