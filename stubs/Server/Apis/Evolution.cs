// Stands in for the game server's Evolution APIs: a cat's detail and whether it can evolve.
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Evolution
{
    // userCatID -> the cat, its master record, skills and level table; condition 2: these cats
    // have no evolution.
    public static JsonObject getCatEvolutionCondition(Post post)
    {
        JsonObject cat = Game.Cats.Select(c => c.AsObject()).First(c => c["user_cat_id"].ToString() == post["userCatID"]);
        JsonObject master = Game.MasterCat((int)cat["cat_id"]), data = master.DeepClone().AsObject();
        foreach (var pair in Game.Master["catProfile"].AsObject()) data[pair.Key] ??= pair.Value.DeepClone();
        var status = new JsonArray();
        for (int lv = 1; lv <= (int)Game.Master["catMaxLv"]; lv++)
            status.Add(new JsonObject { ["cat_lv"] = lv, ["cat_hp"] = (int)cat["cat_max_hp"] + (lv - 1) * 5,
                ["cat_atk"] = (int)cat["cat_atk"] + (lv - 1) * 5, ["cat_speed"] = cat["cat_speed"].DeepClone() });
        return Game.Ok(new JsonObject
        {
            ["condition"] = 2,
            ["USER_CAT_DATA"] = DeckEdit.UserCat(cat),
            ["DATA_CAT"] = data,
            ["CAT_SKILL"] = Game.Master["catSkills"][master["cat_skill_id"].ToString()].DeepClone(),
            ["CAT_LEADER_SKILL"] = Game.Master["leaderSkills"][master["cat_leader_skill_id"].ToString()].DeepClone(),
            ["USER_DATA"] = Game.UserData(),
            ["USER_ITEM"] = new JsonArray(),
            ["CAT_STATUS_DATA"] = status,
            ["AttachAccessory"] = new JsonArray(),
            ["accessory_slot_num"] = 1,
        });
    }
}
