// Stands in for the game server's Advertisement API: the reward of a watched video.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Advertisement
{
    // reward_type -> the user key it adds to (2 bell, 3 gold bell, 4 fish, 5 can).
    static readonly string[] Keys = { null, null, "bell", "bell_gold", "fish", "can" };

    // ads_id -> success 0 and the ad's reward (one of its reward_type) added, else success 1.
    public static JsonObject receiveReward(Post post)
    {
        JsonArray ads = Game.Master["home"]["UserAdvertisementData"].AsArray();
        JsonNode ad = ads.FirstOrDefault(a => a["ads_id"].ToString() == post.GetValueOrDefault("ads_id"));
        int type = ad == null ? 0 : (int)ad["reward_type"];
        bool ok = type > 1 && type < Keys.Length;
        if (ok) Game.User[Keys[type]] = (int)Game.User[Keys[type]] + 1;
        return Game.Ok(new JsonObject
        {
            ["success"] = ok ? 0 : 1,
            ["message"] = ok ? "動画を見てくれてありがとうにゃ！\\n報酬を受け取ったにゃ！" : "報酬を受け取れなかったにゃ",
            ["UserAdvertisementData"] = ads.DeepClone(),
            ["UserData"] = Game.UserData(),
        });
    }
}
