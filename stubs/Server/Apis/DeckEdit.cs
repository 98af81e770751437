// Stands in for the game server's DeckEdit APIs: the player's cats.
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class DeckEdit
{
    static readonly string[] UserCatKeys =
    {
        "user_cat_id", "user_id", "cat_id", "cat_name", "deck_no", "deck_order", "cat_love", "cat_lv", "cat_lv_cap",
        "cat_max_lv", "cat_exp", "cat_max_hp", "cat_max_hp_camera_plus", "cat_love_max_hp", "cat_hp", "cat_atk",
        "cat_atk_camera_plus", "cat_love_atk", "cat_speed", "cat_speed_camera_plus", "element", "cat_rarity",
        "weapon_type", "mood", "cat_leader_skill_id", "cat_skill_id", "feature_id1", "feature_id2", "feature_id3",
        "lock_status", "accessory_slot_num", "cat_start_exp", "cat_next_exp", "cat_chara_id", "limit_break_need_num",
        "combo_max", "combo_atk_per", "def", "cat_awake_lv", "cat_grow_lv", "cat_grow_max_lv", "cat_combo_damage_lv",
        "cat_combo_max_lv", "cat_def_lv", "damage_plus", "def_plus", "combo_plus", "cat_color",
    };

    // R-UserCat: each key from the user cat, else its master cat, else 0; the times as strings.
    internal static JsonObject UserCat(JsonObject cat)
    {
        JsonObject master = Game.MasterCat((int)cat["cat_id"]);
        var o = new JsonObject();
        foreach (string k in UserCatKeys) o[k] = (cat[k] ?? master[k] ?? 0).DeepClone();
        int lv = (int)o["cat_lv"], rarity = (int)o["cat_rarity"];
        o["user_id"] = Game.User["user_id"].DeepClone();
        o["cat_lv_cap"] = Game.Master["catMaxLv"].DeepClone();
        o["cat_max_lv"] = (cat["cat_max_lv"] ?? Game.Master["catMaxLv"]).DeepClone();
        o["limit_break_need_num"] = Game.Master["growth"]["limitBreakBellGold"].DeepClone();
        o["cat_start_exp"] = lv > 1 ? Game.CatNextExp(rarity, lv - 1) : 0;
        o["cat_next_exp"] = Game.CatNextExp(rarity, lv);
        foreach (string k in new[] { "cat_hp_recover_time", "mood_recover_time", "next_nade_time", "create_time", "last_update_time" })
            o[k] = "";
        return o;
    }

    // [userCatID] -> every owned cat, the player's items and bells, the leader skills.
    public static JsonObject getAllUserCatData(Post post)
    {
        JsonObject u = Game.User;
        return Game.Ok(new JsonObject
        {
            ["CatMax"] = u["cat_max"].ToString(),
            ["RoomMax"] = u["room_max"].ToString(),
            ["UserItem"] = new JsonArray(Game.Player["items"].AsObject().Select(i => (JsonNode)new JsonObject
                { ["user_id"] = u["user_id"].DeepClone(), ["item_id"] = int.Parse(i.Key), ["item_num"] = i.Value.DeepClone() }).ToArray()),
            ["UserCat"] = new JsonArray(Game.Cats.Select(c => (JsonNode)UserCat(c.AsObject())).ToArray()),
            ["DataCatLeaderSkill"] = new JsonArray(Game.Master["leaderSkills"].AsObject().Select(s => s.Value.DeepClone()).ToArray()),
            ["UserInfo"] = new JsonObject { ["bell"] = u["bell"].DeepClone(), ["bell_gold"] = u["bell_gold"].DeepClone() },
            ["CatBellExchange"] = Game.Master["catBellExchange"].DeepClone(),
        });
    }

    static JsonObject Cat(string userCatId) => Game.Cats.Select(c => c.AsObject()).First(c => c["user_cat_id"].ToString() == userCatId);

    // catNum (count + 1), userCatID{i}, deckNo{i}, deckOrder{i} -> the cats' new places.
    public static JsonObject setPlayerCatDeckParam(Post post)
    {
        for (int i = 0; i < int.Parse(post["catNum"]) - 1; i++)
        {
            JsonObject cat = Cat(post["userCatID" + i]);
            cat["deck_no"] = int.Parse(post["deckNo" + i]);
            cat["deck_order"] = int.Parse(post["deckOrder" + i]);
        }
        return Game.Ok(new JsonObject());
    }

    // userCatId, lockStatus (1/0).
    public static JsonObject setLockStatus(Post post)
    {
        Cat(post["userCatId"])["lock_status"] = int.Parse(post["lockStatus"]);
        return Game.Ok(new JsonObject());
    }

    // userCatID0..numCat-1 -> the cats (not in a deck, not locked) leave for bells by rarity and level.
    public static JsonObject exchangeCatAndBell(Post post)
    {
        string[] rarity = { "", "N", "R", "SR" };
        int bell = 0, gold = 0, count = 0;
        for (int i = 0; i < int.Parse(post["numCat"]); i++)
        {
            JsonObject cat = Cat(post["userCatID" + i]);
            if ((int)cat["deck_no"] != 0 || ((int?)cat["lock_status"] ?? 0) != 0) continue;
            int lv = (int)cat["cat_lv"] - 1;
            JsonNode rate = Game.Master["catBellExchange"][rarity[(int)Game.MasterCat((int)cat["cat_id"])["cat_rarity"]]];
            bell += (int)rate["bell_base"] + (int)rate["bell_lv_coef"] * lv;
            gold += (int)rate["bellgold_base"] + (int)rate["bellgold_lv_coef"] * lv;
            Game.Cats.Remove(cat);
            count++;
        }
        Game.User["bell"] = (int)Game.User["bell"] + bell;
        Game.User["bell_gold"] = (int)Game.User["bell_gold"] + gold;
        return Game.Ok(new JsonObject
        {
            ["get_bell"] = bell, ["get_bellgold"] = gold, ["cnt_exchange"] = count,
            ["UserCat"] = new JsonArray(Game.Cats.Select(c => (JsonNode)UserCat(c.AsObject())).ToArray()),
        });
    }
}
