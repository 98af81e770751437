// Stands in for the game server's Evolution APIs: a cat's detail and whether it can evolve.
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Evolution
{
    // userCatID -> the cat, its master record, skills, level table and whether it can evolve.
    public static JsonObject getCatEvolutionCondition(Post post)
    {
        JsonObject cat = Game.Cats.Select(c => c.AsObject()).First(c => c["user_cat_id"].ToString() == post["userCatID"]);
        JsonObject master = Game.MasterCat((int)cat["cat_id"]), data = master.DeepClone().AsObject();
        foreach (var pair in Game.Master["catProfile"].AsObject()) data[pair.Key] ??= pair.Value.DeepClone();
        return Game.Ok(new JsonObject
        {
            ["condition"] = Condition(cat, master),
            ["USER_CAT_DATA"] = DeckEdit.UserCat(cat),
            ["DATA_CAT"] = data,
            ["CAT_SKILL"] = Game.Master["catSkills"][master["cat_skill_id"].ToString()].DeepClone(),
            ["CAT_LEADER_SKILL"] = Game.Master["leaderSkills"][master["cat_leader_skill_id"].ToString()].DeepClone(),
            ["USER_DATA"] = Game.UserData(),
            ["USER_ITEM"] = new JsonArray(),
            ["CAT_STATUS_DATA"] = Status(cat),
            ["AttachAccessory"] = Accessory.Attached((int)cat["user_cat_id"]),
            ["accessory_slot_num"] = Accessory.SlotNum(cat),
        });
    }

    // A cat's status by level: {cat_lv, cat_hp, cat_atk, cat_speed}.
    static JsonArray Status(JsonObject cat)
    {
        var status = new JsonArray();
        for (int lv = 1; lv <= (int)Game.Master["catMaxLv"]; lv++)
            status.Add(new JsonObject { ["cat_lv"] = lv, ["cat_hp"] = (int)cat["cat_max_hp"] + (lv - 1) * 5,
                ["cat_atk"] = (int)cat["cat_atk"] + (lv - 1) * 5, ["cat_speed"] = cat["cat_speed"].DeepClone() });
        return status;
    }

    // Evolution/getCatStatus (a friend's detail, which posts no cat): CAT_STATUS_DATA of the friend's
    // cat whose detail was asked last (Friend/getFriendDetail).
    public static JsonObject getCatStatus(Post post) =>
        Game.Ok(new JsonObject { ["CAT_STATUS_DATA"] = Friend.Detailed == null ? new JsonArray() : Status(Friend.Detailed) });

    // 1 it can evolve, 2 no evolution, 3 gold bells short, 7 love short (the growth's evolution needs).
    static int Condition(JsonObject cat, JsonObject master)
    {
        JsonNode need = Game.Master["growth"]["evolution"];
        if (((int?)master["evo_after_id"] ?? 0) == 0) return 2;
        if ((int)Game.User["bell_gold"] < (int)need["bell_gold"]) return 3;
        return ((int?)cat["cat_love"] ?? 0) < (int)need["love"] ? 7 : 1;
    }

    // Evolution/Evolution: userCatID -> the cat becomes its evolution for gold bells, its level and
    // love kept: condition, update, drop_cat (the cat after), DATA_CAT {cat_id, evo_after_id}.
    public static JsonObject Evolution_(Post post)
    {
        JsonObject cat = PowerUp.Cat(post["userCatID"]), master = Game.MasterCat((int)cat["cat_id"]);
        int condition = Condition(cat, master);
        var r = new JsonObject { ["condition"] = condition, ["update"] = condition == 1,
            ["DATA_CAT"] = new JsonObject { ["cat_id"] = master["cat_id"].DeepClone(), ["evo_after_id"] = (master["evo_after_id"] ?? 0).DeepClone() } };
        if (condition != 1) return Game.Ok(r);
        JsonObject after = Game.MasterCat((int)master["evo_after_id"]);
        Game.User["bell_gold"] = (int)Game.User["bell_gold"] - (int)Game.Master["growth"]["evolution"]["bell_gold"];
        cat["cat_id"] = after["cat_id"].DeepClone();
        r["drop_cat"] = new JsonObject
        {
            ["drop_cat_id"] = after["cat_id"].DeepClone(), ["drop_cat_chara_id"] = after["cat_chara_id"].DeepClone(),
            ["drop_cat_color"] = after["cat_color"].DeepClone(), ["drop_cat_rarity"] = after["cat_rarity"].DeepClone(),
            ["drop_cat_name"] = cat["cat_name"].DeepClone(), ["drop_cat_words"] = (Game.Master["catProfile"]["cat_comment"] ?? "").DeepClone(),
            ["love"] = (cat["cat_love"] ?? 0).DeepClone(), ["add_love"] = 0, ["drop_cat_feature_id1"] = 0,
        };
        return Game.Ok(r);
    }
}
