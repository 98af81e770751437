// Stands in for the game server's Home APIs: the home screen's data.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Home
{
    // [nowTime] -> the home screen (server-api.md 2.3, Home/init); the static keys come from the
    // master data's "home".
    public static JsonObject init(Post post)
    {
        JsonObject p = Game.Player, m = Game.Master;
        DateTime now = DateTime.Now;
        string today = now.ToString("yyyy-MM-dd");
        var r = new JsonObject
        {
            ["UserData"] = Game.UserData(),
            ["UserCatData"] = Game.Decks(),
            ["loginBonus"] = (string)p["last_login"] != today,
            ["selfCameraGachaNum"] = p["self_camera_gacha_num"].DeepClone(),
        };
        p["last_login"] = today;
        foreach (var pair in m["home"].AsObject()) r[pair.Key] = pair.Value?.DeepClone();

        // Owned cats whose birthday ("M月d日") is today.
        string day = $"{now.Month}月{now.Day}日";
        var born = Game.Cats.Select(c => (int)c["cat_id"]).Distinct().Select(Game.MasterCat)
            .Where(c => (string)c["cat_birthday"] == day).ToList();
        r["birthDayCatName"] = string.Join(",", born.Select(c => (string)c["cat_name"]));
        r["birthDayCatID"] = string.Join(",", born.Select(c => (int)c["cat_id"]));

        JsonObject neko = r["Nekojarasi"].AsObject();
        foreach (var pair in p["nekojarasi"].AsObject()) neko[pair.Key] = pair.Value.DeepClone();

        JsonObject milk = m["milk"].AsObject();
        r["milkData"] = new JsonObject
        {
            ["item_num"] = Game.ItemNum((int)milk["item_id"]),
            ["item_name"] = milk["item_name"].DeepClone(),
            ["pre_text"] = milk["pre_text"].DeepClone(),
        };
        return Game.Ok(r);
    }
}
