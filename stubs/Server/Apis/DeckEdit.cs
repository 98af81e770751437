// Stands in for the game server's DeckEdit APIs: the player's cats.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class DeckEdit
{
    // The cafe: growth powerUpID -> the cat's level key, its bonus key and step, the fruit and
    // number each level takes; fruits are items 50.. named in cafeItems.
    static JsonObject CafePowerUp(string id) => Game.Master["cafe"]["powerUps"][id].AsObject();

    static JsonObject CafeResource(string id, JsonObject cat)
    {
        JsonObject p = CafePowerUp(id);
        return new JsonObject { ["pw_id"] = int.Parse(id), ["pw_level"] = ((int?)cat[(string)p["lv"]] ?? 0) + 1, ["item_id"] = p["item_id"].DeepClone(),
            ["needNum"] = p["need"].DeepClone(), ["myNum"] = Game.ItemNum((int)p["item_id"]) };
    }

    static int CafeNext(string id, JsonObject cat) => (((int?)cat[(string)CafePowerUp(id)["lv"]] ?? 0) + 1) * (int)CafePowerUp(id)["step"];

    // userCatID -> each growth's bonus at the next level and the fruits it takes.
    public static JsonObject getGrowthInfo(Post post)
    {
        JsonObject cat = PowerUp.Cat(post["userCatID"]);
        return Game.Ok(new JsonObject
        {
            ["nextLevelDamagePlus"] = CafeNext("1", cat), ["nextLevelComboPlus"] = CafeNext("2", cat), ["nextLevelDefensePlus"] = CafeNext("3", cat),
            ["ResourceList_Damage"] = new JsonArray(CafeResource("1", cat)), ["ResourceList_Combo"] = new JsonArray(CafeResource("2", cat)),
            ["ResourceList_Defense"] = new JsonArray(CafeResource("3", cat)),
        });
    }

    // userCatID, powerUpID -> the fruits eaten, that growth and the happiness level one up.
    // Fruits short, the growth or happiness at max: code 400.
    public static JsonObject executeCafeLevelUp(Post post)
    {
        JsonObject cat = PowerUp.Cat(post["userCatID"]), p = CafePowerUp(post["powerUpID"]), user = UserCat(cat);
        int lv = (int)user[(string)p["lv"]], grow = (int)user["cat_grow_lv"], item = (int)p["item_id"];
        if (Game.ItemNum(item) < (int)p["need"] || lv >= (int)Game.Master["cafe"]["levelMax"] || grow >= (int)user["cat_grow_max_lv"]) return Game.Code(400);
        PowerUp.Use(item, (int)p["need"]);
        cat[(string)p["lv"]] = lv + 1;
        cat[(string)p["plus"]] = (lv + 1) * (int)p["step"];
        cat["cat_grow_lv"] = grow + 1;
        return Game.Ok(new JsonObject { ["UserCat"] = UserCat(cat) });
    }

    // Gold bells the pot takes for a base cat of its rarity; false when the player has fewer.
    static bool PayPot(JsonObject cat)
    {
        int cost = (int)Game.Master["cafe"]["potCost"][UserCat(cat)["cat_rarity"].ToString()];
        if ((int)Game.User["bell_gold"] < cost) return false;
        Game.User["bell_gold"] = (int)Game.User["bell_gold"] - cost;
        return true;
    }

    // R-DataCat: the cat's master record with the profile's keys.
    static JsonObject DataCat(JsonObject cat)
    {
        JsonObject data = Game.MasterCat((int)cat["cat_id"]).DeepClone().AsObject();
        foreach (var pair in Game.Master["catProfile"].AsObject()) data[pair.Key] ??= pair.Value.DeepClone();
        return data;
    }

    static void AddPlus(JsonObject cat, string key, int plus) => cat[key] = Math.Min(((int?)cat[key] ?? 0) + plus, (int)Game.Master["cafe"]["plusMax"][key]);

    // userCatID_1, userCatID_2 (the same cat) -> the first takes the second's camera bonuses.
    public static JsonObject exeNekonabe(Post post)
    {
        JsonObject cat1 = PowerUp.Cat(post["userCatID_1"]), cat2 = PowerUp.Cat(post["userCatID_2"]);
        if ((int)cat1["cat_id"] != (int)cat2["cat_id"] || !PayPot(cat1)) return Game.Code(400);
        foreach (string k in new[] { "cat_max_hp_camera_plus", "cat_atk_camera_plus" })
        {
            AddPlus(cat1, k, (int?)cat2[k] ?? 0);
            cat2[k] = 0;
        }
        return Game.Ok(new JsonObject { ["DATA_CAT"] = DataCat(cat1), ["USER_DATA"] = Game.UserData(),
            ["USER_CAT_DATA_1"] = UserCat(cat1), ["USER_CAT_DATA_2"] = UserCat(cat2) });
    }

    // userCatID_1, userCatID_2 (the same cat, the second in no deck) -> the first awakes: its awake
    // level, happiness max and a share of the second's camera bonuses up; the second is gone.
    public static JsonObject exeKakusei(Post post)
    {
        JsonObject cat1 = PowerUp.Cat(post["userCatID_1"]), cat2 = PowerUp.Cat(post["userCatID_2"]), before = UserCat(cat1);
        JsonNode cafe = Game.Master["cafe"];
        if ((int)cat1["cat_id"] != (int)cat2["cat_id"] || (int)cat2["deck_no"] > 0 || (int)before["cat_awake_lv"] >= (int)cafe["awakeMax"] || !PayPot(cat1))
            return Game.Code(400);
        cat1["cat_awake_lv"] = (int)before["cat_awake_lv"] + 1;
        cat1["cat_grow_max_lv"] = (int)before["cat_grow_max_lv"] + (int)cafe["awakeGrow"];
        foreach (string k in new[] { "cat_max_hp_camera_plus", "cat_atk_camera_plus" })
            AddPlus(cat1, k, (int)Math.Ceiling(((int?)cat2[k] ?? 0) * 0.1));
        Game.Cats.Remove(cat2);
        return Game.Ok(new JsonObject { ["DATA_CAT"] = DataCat(cat1), ["USER_DATA"] = Game.UserData(),
            ["UserCat"] = new JsonArray(Game.Cats.Select(c => (JsonNode)UserCat(c.AsObject())).ToArray()),
            ["USER_CAT_BASE_BEFORE"] = before, ["USER_CAT_BASE_AFTER"] = UserCat(cat1), ["USER_CAT_DELETE"] = UserCat(cat2) });
    }

    // -> every fruit with the player's number of it.
    public static JsonObject getCafeResourceAll(Post post) => Game.Ok(new JsonObject
    {
        ["userCafeResourceList"] = new JsonArray(Game.Master["cafeItems"].AsObject().Select(i => (JsonNode)new JsonObject
            { ["item_id"] = int.Parse(i.Key), ["item_num"] = Game.ItemNum(int.Parse(i.Key)), ["item_name"] = i.Value["item_name"].DeepClone(), ["item_detail"] = i.Value["item_detail"].DeepClone() }).ToArray()),
    });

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

    // userCatID0..numCat-1 -> the cats (not in a deck, not locked) leave for bells by rarity and level,
    // and gold bells for their camera bonus too (a tenth of it).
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
            gold += (int)rate["bellgold_base"] + (int)rate["bellgold_lv_coef"] * lv + (((int?)cat["cat_max_hp_camera_plus"] ?? 0) + ((int?)cat["cat_atk_camera_plus"] ?? 0)) / 10;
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
