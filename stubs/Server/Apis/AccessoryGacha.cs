// Stands in for the game server's AccessoryGacha APIs: the free and the fish lottery of accessories.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class AccessoryGacha
{
    static JsonObject Gacha => Game.Master["accessoryGacha"].AsObject();

    // -> the lotteries' state: free lottery open, fish and costs, accessories owned and their cap, titles, banners.
    public static JsonObject init(Post post)
    {
        var r = new JsonObject
        {
            ["normal_gacha_enable"] = Gacha["normal_gacha_enable"].DeepClone(),
            ["fish_num"] = Game.User["fish"].DeepClone(),
            ["have_accessory_num"] = Accessory.Owned.Count,
            ["accessory_num_max"] = Game.User["accessory_max"].DeepClone(),
        };
        foreach (string k in new[] { "rare_gacha_one_need_fish", "rare_gacha_multi_need_fish", "normal_gacha_title", "normal_gacha_rarity",
            "rare_gacha_one_title", "rare_gacha_multi_title", "BannerData" })
            r[k] = Gacha[k].DeepClone();
        return Game.Ok(r);
    }

    // gachaType (0 free, 1 fish) -> the accessories that lottery gives.
    public static JsonObject initAccessoryGachaList(Post post) =>
        Game.Ok(new JsonObject { ["DataAccessory"] = new JsonArray(Lineup(post["gachaType"] == "1" ? "rare" : "normal").Select(a => a.DeepClone()).ToArray()) });

    // The free lottery, once: one accessory (code 201 when it was drawn already).
    public static JsonObject playGachaNormal(Post post)
    {
        if (!(bool)Gacha["normal_gacha_enable"]) return Game.Code(201);
        Gacha["normal_gacha_enable"] = false;
        return Draw("normal", 1);
    }

    // isMulti (0/1) -> 1 or 10 accessories for the fish they cost (code 201 when short of fish).
    public static JsonObject playGachaRare(Post post)
    {
        bool multi = post["isMulti"] == "1";
        int cost = (int)Gacha[multi ? "rare_gacha_multi_need_fish" : "rare_gacha_one_need_fish"], fish = (int)Game.User["fish"];
        if (fish < cost) return Game.Code(201);
        Game.User["fish"] = fish - cost;
        return Draw("rare", multi ? 10 : 1);
    }

    static JsonNode[] Lineup(string gacha) => Gacha[gacha].AsArray().Select(id => Game.Master["accessories"][id.ToString()]).ToArray();

    // Gives the player n accessories drawn from the lineup -> accessoryData [{accessory_id, accessory_rarity, accessory_name}].
    static JsonObject Draw(string gacha, int n)
    {
        JsonNode[] lineup = Lineup(gacha);
        var got = new JsonArray();
        for (int i = 0; i < n; i++)
        {
            JsonNode a = lineup[Random.Shared.Next(lineup.Length)];
            Accessory.Give((int)a["acc_id"]);
            got.Add(new JsonObject { ["accessory_id"] = a["acc_id"].DeepClone(), ["accessory_rarity"] = a["rarity"].DeepClone(), ["accessory_name"] = a["name"].DeepClone() });
        }
        return Game.Ok(new JsonObject { ["accessoryData"] = got });
    }
}
