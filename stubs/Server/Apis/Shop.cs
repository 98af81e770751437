// Stands in for the game server's Shop APIs: the shop list, exchanges for bells, gold bells and
// fish, and purchases paid in the store (a payload id per purchase, checked against the receipt).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Shop
{
    // payment_type -> the user key it is paid from (2 bell, 3 gold bell, 4 fish).
    static readonly string[] Price = { null, null, "bell", "bell_gold", "fish" };
    // item_type -> the user key it adds to (2 bell, 3 gold bell, 4 fish, 5 can, 7 room, 8 box size).
    static readonly string[] Gain = { null, null, "bell", "bell_gold", "fish", "can", null, "room_max", "cat_max" };

    static JsonObject M => Game.Master["shop"].AsObject();
    static JsonArray Payloads => (Game.Player["payloads"] ??= new JsonArray()).AsArray();

    // -> the player's bells, fish, box sizes and items, the shop list and the clerks' words.
    public static JsonObject getSceneStartData(Post post)
    {
        JsonObject r = Wallet(), u = Game.User;
        r["room_max"] = u["room_max"].DeepClone();
        r["cat_max"] = u["cat_max"].DeepClone();
        r["UserItem"] = new JsonArray(Game.Player["items"].AsObject().Select(i => (JsonNode)new JsonObject
            { ["user_id"] = u["user_id"].DeepClone(), ["item_id"] = int.Parse(i.Key), ["item_num"] = i.Value.DeepClone() }).ToArray());
        foreach (string k in new[] { "ShopNaviName", "ShopNaviText", "ExchangeNaviName", "ExchangeNaviText" }) r[k] = M[k].DeepClone();
        return Game.Ok(r);
    }

    // -> payload_id, a new id the store purchase carries and the receipt must show.
    public static JsonObject getPayloadID(Post post)
    {
        string id = Guid.NewGuid().ToString("N");
        Payloads.Add(id);
        return Game.Ok(new JsonObject { ["payload_id"] = id });
    }

    // payloadID -> nothing: the purchase was not paid.
    public static JsonObject deletePayloadID(Post post)
    {
        JsonNode p = Payloads.FirstOrDefault(x => (string)x == post.GetValueOrDefault("payloadID"));
        if (p != null) Payloads.Remove(p);
        return Game.Ok(new JsonObject());
    }

    // paymentID, jsonData (the store's receipt), signature -> the item granted when the receipt is
    // of that item ("item_" + item_id) with a payload id given out and not used; else code 400.
    public static JsonObject BuyItemForAndroid(Post post)
    {
        JsonNode row = Row(post), receipt = null;
        try { receipt = JsonNode.Parse(post.GetValueOrDefault("jsonData", "")); } catch (Exception) { }
        JsonNode p = receipt == null ? null : Payloads.FirstOrDefault(x => (string)x == (string)receipt["developerPayload"]);
        if (row == null || (int)row["payment_type"] != 1 || p == null || (string)receipt["productId"] != "item_" + row["item_id"]) return Game.Code(400);
        Payloads.Remove(p);
        Grant(row);
        return Game.Ok(Wallet());
    }

    // paymentID -> the item granted for its price in bells, gold bells or fish; code 400 when
    // they are not enough.
    public static JsonObject ExchangeItem(Post post)
    {
        JsonNode row = Row(post);
        int type = row == null ? 0 : (int)row["payment_type"];
        if (type < 2 || type >= Price.Length || (int)Game.User[Price[type]] < (int)row["item_price"]) return Game.Code(400);
        Game.User[Price[type]] = (int)Game.User[Price[type]] - (int)row["item_price"];
        Grant(row);
        return Game.Ok(Wallet());
    }

    static JsonNode Row(Post post) => M["DataShop"].AsArray().FirstOrDefault(x => x["payment_id"].ToString() == post.GetValueOrDefault("paymentID"));

    static void Grant(JsonNode row)
    {
        int type = (int)row["item_type"], num = (int)row["item_num"];
        string id = row["item_id"].ToString();
        if (type == 6) Game.Player["items"][id] = Game.ItemNum(int.Parse(id)) + num;
        else Game.User[Gain[type]] = (int)Game.User[Gain[type]] + num;
    }

    // The player's bells, fish, can and katsuobushi, and the shop list.
    static JsonObject Wallet()
    {
        JsonObject u = Game.User, r = new();
        foreach (string k in new[] { "bell", "bell_gold", "fish", "can" }) r[k] = u[k].DeepClone();
        foreach (string k in new[] { "katuobushi", "koukyuKatuobushi", "saiKoukyuKatuobushi" }) r[k] = Game.ItemNum((int)M[k]);
        r["DataShop"] = M["DataShop"].DeepClone();
        return r;
    }
}
