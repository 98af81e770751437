// Stands in for the game server's CameraGacha APIs: the camera lotteries (data "cameraGacha"),
// drawn for fish, an SR ticket or a photo of a real cat; each drawn cat joins the player.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class CameraGacha
{
    static JsonObject Gacha => Game.Master["cameraGacha"].AsObject();

    // -> the lotteries: fish, tickets, costs, cats owned and their cap, titles, banners, schedule.
    public static JsonObject init(Post post)
    {
        var r = new JsonObject
        {
            ["UserData"] = Game.UserData(), ["fish_num"] = Game.User["fish"].DeepClone(),
            ["sr_ticket_num"] = Game.Player["sr_ticket_num"].DeepClone(),
            ["have_user_cat_num"] = Game.Cats.Count, ["cat_box_num_max"] = Game.User["cat_max"].DeepClone(),
        };
        foreach (string k in new[] { "rare_gacha_one_need_fish", "rare_gacha_multi_need_fish", "sr_gacha_one_need_ticket",
            "rare_gacha_one_title", "rare_gacha_multi_title", "BannerData", "SucheduleData" })
            r[k] = Gacha[k].DeepClone();
        return Game.Ok(r);
    }

    // cameraMultiMode (0/1), lotID -> 1 or 11 cats of the lot for their fish (201 when short of fish or room).
    public static JsonObject doRareGasya(Post post)
    {
        int n = post.GetValueOrDefault("cameraMultiMode") == "1" ? 11 : 1;
        int cost = (int)Gacha[n == 1 ? "rare_gacha_one_need_fish" : "rare_gacha_multi_need_fish"], fish = (int)Game.User["fish"];
        if (fish < cost || !Room(n)) return Game.Code(201);
        Game.User["fish"] = fish - cost;
        return Draw(Lot(post), n);
    }

    // lotID -> a cat of the lot for an SR ticket (201 without one).
    public static JsonObject doSRTicketGasya(Post post)
    {
        int tickets = (int)Game.Player["sr_ticket_num"], cost = (int)Gacha["sr_gacha_one_need_ticket"];
        if (tickets < cost || !Room(1)) return Game.Code(201);
        Game.Player["sr_ticket_num"] = tickets - cost;
        return Draw(Lot(post), 1);
    }

    // cameraColor, rank, colorImpossible, cameraMultiMode -> a cat of the photo's colour, once of
    // the day's self-camera shots (201 when none is left).
    public static JsonObject doSelfCameraGasya(Post post)
    {
        int left = (int)Game.Player["self_camera_gacha_num"];
        if (left <= 0 || !Room(1)) return Game.Code(201);
        Game.Player["self_camera_gacha_num"] = left - 1;
        return Draw(SelfLineup(post), 1);
    }

    // The cats a photo can bring: lot 1's of the photo's colour (all of them when it is unknown).
    internal static int[] SelfLineup(Post post)
    {
        int[] cameraColorOf = { 0, 3, 1, 4, 2, 1, 5 }; // a cat_color's camera colour
        int[] all = Lot(new Post { ["lotID"] = "1" });
        string color = post.GetValueOrDefault("cameraColor", "0");
        int[] same = all.Where(id => cameraColorOf[(int)Game.MasterCat(id)["cat_color"]].ToString() == color).ToArray();
        return post.GetValueOrDefault("colorImpossible") == "1" || same.Length == 0 ? all : same;
    }

    internal static int[] Lot(Post post) => Gacha["lots"][post.GetValueOrDefault("lotID", "1")].AsArray().Select(id => (int)id).ToArray();

    static bool Room(int n) => Game.Cats.Count + n <= (int)Game.User["cat_max"];

    // Gives the player n cats drawn from the lineup -> catData [R-GachaCat].
    static JsonObject Draw(int[] lineup, int n)
    {
        var got = new JsonArray();
        for (int i = 0; i < n; i++)
        {
            JsonObject m = Game.MasterCat(lineup[Random.Shared.Next(lineup.Length)]);
            int id = Game.AddCat((int)m["cat_id"]);
            got.Add(new JsonObject
            {
                ["cat_id"] = m["cat_id"].DeepClone(), ["cat_chara_id"] = m["cat_chara_id"].DeepClone(), ["cat_color"] = m["cat_color"].DeepClone(),
                ["cat_rarity"] = m["cat_rarity"].DeepClone(), ["cat_name"] = m["cat_name"].DeepClone(), ["cat_comment"] = (m["cat_comment"] ?? "").DeepClone(),
                ["add_hp"] = 0, ["add_atk"] = 0, ["cat_love"] = 0, ["add_love"] = 0, ["evo_step_num"] = m["evo_step_num"].DeepClone(),
                ["feature_id1"] = (m["feature_id1"] ?? 0).DeepClone(), ["user_cat_id"] = id,
            });
        }
        return Game.Ok(new JsonObject { ["catData"] = got });
    }
}
