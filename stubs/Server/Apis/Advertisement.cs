// Stands in for the game server's Advertisement API: the reward of a watched video.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Advertisement
{
    // ads_id -> success 0 and the ad's reward (one of its reward_type, given as a gift is), else success 1.
    public static JsonObject receiveReward(Post post)
    {
        JsonArray ads = Game.Master["home"]["UserAdvertisementData"].AsArray();
        JsonNode ad = ads.FirstOrDefault(a => a["ads_id"].ToString() == post.GetValueOrDefault("ads_id"));
        bool ok = ad != null && Gift.Give((int)ad["reward_type"], (int)ad["reward_id"], 1);
        return Game.Ok(new JsonObject
        {
            ["success"] = ok ? 0 : 1,
            ["message"] = ok ? "動画を見てくれてありがとうにゃ！\\n報酬を受け取ったにゃ！" : "報酬を受け取れなかったにゃ",
            ["UserAdvertisementData"] = ads.DeepClone(),
            ["UserData"] = Game.UserData(),
        });
    }
}
