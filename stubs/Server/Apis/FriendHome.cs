// Stands in for the game server's FriendHome API: another player's home (data "friends").
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class FriendHome
{
    // roomUserID -> their R-User and their decks (deckNo -> deckOrder -> R-DeckCat).
    public static JsonObject init(Post post)
    {
        JsonObject f = Game.Master["friends"].AsArray().Select(x => x.AsObject())
            .First(x => x["friend_id"].ToString() == post.GetValueOrDefault("roomUserID"));
        JsonObject u = Game.UserData();
        u["user_id"] = f["friend_id"].DeepClone();
        u["player_name"] = f["friend_name"].DeepClone();
        u["player_lv"] = f["friend_player_lv"].DeepClone();
        u["room_max"] = f["room_max"].DeepClone();
        u["player_code"] = f["player_code"].DeepClone();
        var decks = new JsonObject();
        foreach (var deck in f["cats"].AsArray().Select(c => c.AsObject()).GroupBy(c => (int)c["deck_no"]).OrderBy(g => g.Key))
            decks["deckNo" + deck.Key] = new JsonObject(deck.OrderBy(c => (int)c["deck_order"])
                .Select((c, i) => KeyValuePair.Create("deckOrder" + (i + 1), (JsonNode)Game.DeckCat(c))));
        return Game.Ok(new JsonObject { ["UserData"] = u, ["UserCatData"] = decks });
    }
}
