// Stands in for the game server's Accessory APIs: the player's accessories, a cat's slots and
// what they hold, selling accessories for bells and opening slots for gold bells.
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Accessory
{
    const int FirstSlots = 1;

    // The player's accessories {uid, acc_id, ucat_id, order, x, y} (ucat_id 0, order 0: in no slot).
    internal static JsonArray Owned => Game.Master["userAccessories"].AsArray();

    internal static void Give(int accId) => Owned.Add(new JsonObject
    {
        ["uid"] = Owned.Select(a => (int)a["uid"]).DefaultIfEmpty(0).Max() + 1, ["acc_id"] = accId, ["ucat_id"] = 0, ["order"] = 0, ["x"] = 0, ["y"] = 0,
    });

    static JsonObject Master(JsonNode a) => Game.Master["accessories"][a["acc_id"].ToString()].AsObject();

    static JsonObject Cat(Post post) => Game.Cats.First(c => c["user_cat_id"].ToString() == post["userCatID"]).AsObject();

    internal static int SlotNum(JsonObject cat) => (int?)cat["accessory_slot_num"] ?? FirstSlots;

    // DB_DATA_ACCESSORY of every accessory.
    internal static JsonArray Data() => new JsonArray(Game.Master["accessories"].AsObject().Select(a => a.Value.DeepClone()).ToArray());

    // ATTACH_ACCESSORY of what this cat wears.
    internal static JsonArray Attached(int userCatId) => new JsonArray(Owned.Where(a => (int)a["ucat_id"] == userCatId && (int)a["order"] > 0)
        .Select(a => (JsonNode)new JsonObject
        {
            ["user_accessory_id"] = a["uid"].DeepClone(), ["accessory_id"] = a["acc_id"].DeepClone(), ["rarity"] = Master(a)["rarity"].DeepClone(),
            ["order_no"] = a["order"].DeepClone(), ["pos_x"] = a["x"].DeepClone(), ["pos_y"] = a["y"].DeepClone(),
        }).ToArray());

    // The lists every Accessory API answers with: DB_USER_ACCESSORY rows, the cat's attached ones, the count.
    static JsonObject Lists(JsonObject cat, JsonObject r)
    {
        r["UserAccessoryList"] = new JsonArray(Owned.Select(a =>
        {
            JsonObject o = a.DeepClone().AsObject();
            o["user_id"] = Game.User["user_id"].DeepClone();
            o["cat_name"] = Game.Cats.FirstOrDefault(c => (int)c["user_cat_id"] == (int)a["ucat_id"])?["cat_name"]?.DeepClone() ?? "";
            return (JsonNode)o;
        }).ToArray());
        r["DataAccessory"] = Data();
        r["AttachAccessory"] = Attached((int)cat["user_cat_id"]);
        r["AccessoryCount"] = Owned.Count;
        return Game.Ok(r);
    }

    // userCatID -> the cat's slots and the player's accessories, the slot costs and the selling rates.
    public static JsonObject init(Post post)
    {
        JsonObject cat = Cat(post);
        return Lists(cat, new JsonObject
        {
            ["accessory_max"] = Game.User["accessory_max"].DeepClone(), ["bell_gold"] = Game.User["bell_gold"].DeepClone(),
            ["accessory_slot_num"] = SlotNum(cat), ["cat_id"] = cat["cat_id"].DeepClone(), ["cat_color"] = Game.MasterCat((int)cat["cat_id"])["cat_color"].DeepClone(),
            ["UnlockGoldBellCost"] = Game.Master["accessoryUnlockCost"].DeepClone(),
            ["AccessoryExchangeTable"] = Game.Master["accessoryExchange"].DeepClone(),
        });
    }

    // orderNo, userAccessoryID, posX, posY, userCatID: puts the accessory in the cat's slot (taking
    // it from any other cat), the slot's former one out.
    public static JsonObject exeAttachAccessory(Post post)
    {
        JsonObject cat = Cat(post);
        int order = int.Parse(post["orderNo"]);
        if (order > SlotNum(cat)) return Game.Code(201);
        Remove(cat, order);
        JsonNode a = Owned.First(o => o["uid"].ToString() == post["userAccessoryID"]);
        a["ucat_id"] = cat["user_cat_id"].DeepClone();
        a["order"] = order;
        a["x"] = int.Parse(post["posX"]);
        a["y"] = int.Parse(post["posY"]);
        return Lists(cat, new JsonObject());
    }

    // orderNo, userCatID: empties the slot.
    public static JsonObject exeRemoveFromSlot(Post post)
    {
        JsonObject cat = Cat(post);
        Remove(cat, int.Parse(post["orderNo"]));
        return Lists(cat, new JsonObject());
    }

    static void Remove(JsonObject cat, int order)
    {
        foreach (JsonNode a in Owned.Where(a => (int)a["ucat_id"] == (int)cat["user_cat_id"] && (int)a["order"] == order))
        {
            a["ucat_id"] = 0;
            a["order"] = 0;
        }
    }

    // userAccessoryId, userCatID: sells the accessory for its rarity's bells and gold bells.
    public static JsonObject exeAccessoryExchange(Post post)
    {
        JsonObject cat = Cat(post);
        JsonNode a = Owned.FirstOrDefault(o => o["uid"].ToString() == post["userAccessoryId"]);
        if (a == null) return Game.Code(201);
        JsonNode rate = Game.Master["accessoryExchange"][new[] { "N", "R", "SR" }[(int)Master(a)["rarity"] - 1]];
        Owned.Remove(a);
        int bell = (int)rate["bell_base"], gold = (int)rate["bellgold_base"];
        Game.User["bell"] = (int)Game.User["bell"] + bell;
        Game.User["bell_gold"] = (int)Game.User["bell_gold"] + gold;
        return Lists(cat, new JsonObject { ["USER_DATA"] = Game.UserData(), ["get_bell"] = bell, ["get_bellgold"] = gold, ["cnt_exchange"] = 1 });
    }

    // userCatID: opens the cat's next slot for gold bells (code 201 when short or all open).
    public static JsonObject exeAccessorySlotUnlock(Post post)
    {
        JsonObject cat = Cat(post);
        int slots = SlotNum(cat);
        int cost = slots < 3 ? (int)Game.Master["accessoryUnlockCost"]["slot" + (slots + 1)] : int.MaxValue, gold = (int)Game.User["bell_gold"];
        if (gold < cost) return Game.Code(201);
        Game.User["bell_gold"] = gold - cost;
        cat["accessory_slot_num"] = slots + 1;
        return Game.Ok(new JsonObject { ["USER_DATA"] = Game.UserData(), ["USER_CAT_DATA"] = DeckEdit.UserCat(cat) });
    }
}
