// Stands in for the game server's AccessoryBox API: the collection book.
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class AccessoryBox
{
    // -> the accessories the player has had (by id) and every accessory.
    public static JsonObject init(Post post) => Game.Ok(new JsonObject
    {
        ["UserAccessoryIds"] = new JsonArray(Accessory.Owned.Select(a => (int)a["acc_id"]).Distinct()
            .Select(id => (JsonNode)new JsonObject { ["accessory_id"] = id }).ToArray()),
        ["DataAccessory"] = Accessory.Data(),
    });
}
