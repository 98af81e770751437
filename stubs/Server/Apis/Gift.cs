// Stands in for the game server's Gift APIs: the present box (data "gifts") and handing rewards over.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Gift
{
    static JsonArray Gifts => Game.Master["gifts"].AsArray();

    // The whole box (result = list).
    public static JsonObject getAllGifts(Post post) => new() { ["result_code"] = 200, ["result"] = Gifts.DeepClone() };

    // userGiftID -> result = whether it was taken (false: the cat box is full).
    public static JsonObject receiveGift(Post post)
    {
        JsonNode g = Gifts.FirstOrDefault(x => x["user_gift_id"].ToString() == post.GetValueOrDefault("userGiftID"));
        return Game.Ok(g != null && Take(g));
    }

    // Takes all it can: success (none left behind), allGifts (what is left).
    public static JsonObject receiveManyGifts(Post post)
    {
        bool all = Gifts.ToList().Aggregate(true, (ok, g) => Take(g) && ok);
        return Game.Ok(new JsonObject { ["success"] = all, ["allGifts"] = Gifts.DeepClone() });
    }

    static bool Take(JsonNode g)
    {
        if (!Give((int)g["gift_type"], (int)g["gift_id"], (int)g["gift_num"])) return false;
        Gifts.Remove(g);
        Game.User["present_num"] = Gifts.Count;
        return true;
    }

    // A reward of a type (1 cat, 2 bell, 3 gold bell, 4 fish, 5 can, 6 item); false when the cats don't fit.
    internal static bool Give(int type, int id, int num)
    {
        JsonObject u = Game.User;
        string[] keys = { null, null, "bell", "bell_gold", "fish", "can" };
        if (type >= 2 && type <= 5) u[keys[type]] = (int)u[keys[type]] + num;
        else if (type == 6) Game.Player["items"][id.ToString()] = Game.ItemNum(id) + num;
        else if (type == 1)
        {
            if (Game.Cats.Count + num > (int)u["cat_max"]) return false;
            for (int i = 0; i < num; i++) Game.AddCat(id);
        }
        return true;
    }
}
