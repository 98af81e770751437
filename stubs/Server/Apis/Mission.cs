// Stands in for the game server's Mission APIs: the player's missions (data "missions").
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Mission
{
    static JsonArray Missions => Game.Master["missions"].AsArray();

    // Every mission (result = list).
    public static JsonObject clientGetAll(Post post) => new() { ["result_code"] = 200, ["result"] = Missions.DeepClone() };

    // missionID -> a finished mission's reward is handed over and it is received (status 2).
    public static JsonObject collect(Post post)
    {
        JsonNode m = Missions.FirstOrDefault(x => x["mission_id"].ToString() == post.GetValueOrDefault("missionID"));
        if (m == null || (int)m["mission_status"] != 1)
            return Game.Ok(new JsonObject { ["success"] = false, ["msg"] = "まだ達成していないにゃ！" });
        if (!Gift.Give((int)m["mission_reward_type"], (int)m["mission_reward_id"], (int)m["mission_reward_num"]))
            return Game.Ok(new JsonObject { ["success"] = false, ["msg"] = "いっぱいで受け取れないにゃ！" });
        m["mission_status"] = 2;
        Game.User["mission_item_num"] = Missions.Count(x => (int)x["mission_status"] == 1);
        return Game.Ok(new JsonObject { ["success"] = true, ["msg"] = "" });
    }
}
