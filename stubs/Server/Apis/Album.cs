// Stands in for the game server's Album APIs: the album's cards by season (data "album"), a card
// collected when the player has that cat.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Album
{
    static JsonArray Cards => Game.Master["album"].AsArray();

    static bool Collected(JsonNode card) => Game.Cats.Any(c => (int)c["cat_id"] == (int)card["cat_id"]);

    // Each season's collection rate in percent, under the top-level result_b.
    public static JsonObject getCollectionRates(Post post)
    {
        var rates = new JsonArray();
        foreach (var season in Cards.GroupBy(c => (int)c["season_id"]))
            rates.Add(new JsonObject { ["id"] = season.Key, ["rate"] = season.Count(Collected) * 100 / season.Count() });
        return new JsonObject { ["result_code"] = 200, ["result_b"] = new JsonObject { ["RateList"] = rates } };
    }

    // seasonID -> the season's cards (result = list).
    public static JsonObject getCollectionData(Post post) => Game.Ok(new JsonArray(Cards
        .Where(c => c["season_id"].ToString() == post.GetValueOrDefault("seasonID"))
        .Select(c => (JsonNode)new JsonObject
        {
            ["cat_id"] = c["cat_id"].DeepClone(), ["cat_rarity"] = c["cat_rarity"].DeepClone(), ["element"] = c["element"].DeepClone(),
            ["cat_album_id"] = c["cat_album_id"].DeepClone(), ["collected"] = Collected(c),
        }).ToArray()));

    // catID -> R-CardDetail: the master cat, its profile and skills, the album's max status.
    public static JsonObject getDetailData(Post post)
    {
        JsonNode card = Cards.First(c => c["cat_id"].ToString() == post.GetValueOrDefault("catID"));
        JsonObject r = Game.MasterCat((int)card["cat_id"]).DeepClone().AsObject();
        foreach (var pair in card.AsObject().Concat(Game.Master["catProfile"].AsObject())
            .Concat(Game.Master["catSkills"][r["cat_skill_id"].ToString()].AsObject())
            .Concat(Game.Master["leaderSkills"][r["cat_leader_skill_id"].ToString()].AsObject()))
            r[pair.Key] ??= pair.Value?.DeepClone();
        return Game.Ok(r);
    }
}
