// Stands in for the game server's PowerUp APIs: feeding katsuobushi, the limit break and milk.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class PowerUp
{
    static JsonObject Growth => Game.Master["growth"].AsObject();

    internal static JsonObject Cat(string userCatId) =>
        Game.Cats.Select(c => c.AsObject()).First(c => c["user_cat_id"].ToString() == userCatId);

    internal static void Use(int itemId, int num) => Game.Player["items"][itemId.ToString()] = Game.ItemNum(itemId) - num;

    // uniqueID, userCatID, itemID (1..3), itemNum -> PowerUpData: the cat's new level, stats and exp
    // bounds; each level gained adds the growth's hp and atk. Not enough items: code 400.
    public static JsonObject exePowerUp(Post post)
    {
        int itemId = int.Parse(post["itemID"]), num = int.Parse(post["itemNum"]);
        if (num <= 0 || Game.ItemNum(itemId) < num) return Game.Code(400);
        Use(itemId, num);
        JsonObject cat = Cat(post["userCatID"]), user = DeckEdit.UserCat(cat);
        int rarity = (int)user["cat_rarity"], maxLv = (int)user["cat_max_lv"], lv = (int)user["cat_lv"];
        int exp = Math.Min((int)user["cat_exp"] + (int)Game.Master["login"]["itemExpData"][itemId - 1] * num,
            maxLv > 1 ? Game.CatNextExp(rarity, maxLv - 1) : 0);
        int newLv = lv;
        while (newLv < maxLv && exp >= Game.CatNextExp(rarity, newLv)) newLv++;
        int up = (newLv - lv) * (int)Growth["lvUpStat"];
        cat["cat_exp"] = exp;
        cat["cat_lv"] = newLv;
        cat["cat_max_hp"] = (int)cat["cat_max_hp"] + up;
        cat["cat_hp"] = (int)cat["cat_hp"] + up;
        cat["cat_atk"] = (int)cat["cat_atk"] + up;
        user = DeckEdit.UserCat(cat);
        return Game.Ok(new JsonObject
        {
            ["PowerUpData"] = new JsonObject
            {
                ["cat_lv"] = newLv, ["cat_max_lv"] = maxLv, ["cat_max_hp"] = cat["cat_max_hp"].DeepClone(), ["cat_atk"] = cat["cat_atk"].DeepClone(),
                ["cat_speed"] = cat["cat_speed"].DeepClone(), ["cat_exp"] = exp,
                ["cat_now_min_exp"] = user["cat_start_exp"].DeepClone(), ["cat_now_max_exp"] = user["cat_next_exp"].DeepClone(),
            },
        });
    }

    // uniqueID, userCatID -> USER_DATA, USER_CAT_DATA with the max level raised for gold bells.
    public static JsonObject exeLimitBreak(Post post)
    {
        JsonObject cat = Cat(post["userCatID"]), user = DeckEdit.UserCat(cat);
        int need = (int)user["limit_break_need_num"];
        if ((int)Game.User["bell_gold"] < need) return Game.Code(400);
        Game.User["bell_gold"] = (int)Game.User["bell_gold"] - need;
        cat["cat_max_lv"] = (int)user["cat_max_lv"] + (int)Growth["limitBreakLv"];
        return Game.Ok(new JsonObject { ["USER_DATA"] = Game.UserData(), ["USER_CAT_DATA"] = DeckEdit.UserCat(cat) });
    }

    // uniqueID, userCatID -> a milk raises the cat's love; at max love top-level result_sts 1.
    public static JsonObject useMilk(Post post)
    {
        JsonObject cat = Cat(post["userCatID"]), milk = Game.Master["milk"].AsObject();
        int love = (int?)cat["cat_love"] ?? 0, max = (int)Growth["loveMax"], id = (int)milk["item_id"];
        if (love >= max) { JsonObject full = Game.Ok(new JsonObject()); full["result_sts"] = 1; return full; }
        if (Game.ItemNum(id) <= 0) return Game.Code(400);
        Use(id, 1);
        cat["cat_love"] = Math.Min(max, love + (int)Growth["milkLove"]);
        JsonObject r = Game.Ok(new JsonObject
        {
            ["milkData"] = new JsonObject { ["item_num"] = Game.ItemNum(id), ["item_name"] = milk["item_name"].DeepClone(), ["pre_text"] = milk["pre_text"].DeepClone() },
            ["use_text"] = $"{cat["cat_name"]}の親愛度が上がったにゃ！",
            ["cat_love"] = cat["cat_love"].DeepClone(),
        });
        r["result_sts"] = 0;
        return r;
    }
}
