// Stands in for the game server's Ranking APIs: the event ranking now and the one before (data
// "ranking": period, reward table, the other players' scores); the player's score is the user's
// ranking_point.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Ranking
{
    const int PageSize = 20;

    static JsonNode Now => Game.Master["ranking"]["now"];
    static JsonNode Old => Game.Master["ranking"]["old"];

    // rankingTarget: 0 now, 1 the one before.
    static JsonObject Target(Post post) => (post.GetValueOrDefault("rankingTarget") == "1" ? Old : Now).AsObject();

    static JsonObject Flags(Post post) => new()
    {
        ["isRankingInSession"] = Target(post) == Now, ["existNowRanking"] = Now != null, ["existOldRanking"] = Old != null,
    };

    // The period and the reward table.
    public static JsonObject getRewardInfo(Post post)
    {
        JsonObject t = Target(post), r = Flags(post);
        r["RankingId"] = t["ranking_id"].DeepClone();
        r["RankingTimeList"] = new JsonArray(new JsonObject
        {
            ["ranking_id"] = t["ranking_id"].DeepClone(), ["area_id"] = t["area_id"].DeepClone(), ["main_cat_id"] = t["main_cat_id"].DeepClone(),
            ["start_time"] = t["start_time"].DeepClone(), ["end_time"] = t["end_time"].DeepClone(),
        });
        r["RankingRewardList"] = t["rewards"].DeepClone();
        return Game.Ok(r);
    }

    // A page of the players by score with the player among them; positionType 1: the player's page.
    public static JsonObject getRanking(Post post)
    {
        JsonObject leader = Game.Cats.Select(c => c.AsObject()).OrderBy(c => (int)c["deck_no"] == 1 ? (int)c["deck_order"] : 99).First();
        var me = new JsonObject
        {
            ["user_id"] = Game.User["user_id"].DeepClone(), ["name"] = Game.User["player_name"].DeepClone(),
            ["score"] = (int?)Game.User["ranking_point"] ?? 0, ["cat_id"] = leader["cat_id"].DeepClone(),
        };
        List<JsonObject> rows = Target(post)["rankers"].AsArray().Select(x => x.DeepClone().AsObject()).Append(me)
            .OrderByDescending(x => (int)x["score"]).ToList();
        for (int i = 0; i < rows.Count; i++) rows[i]["rank"] = i + 1;
        int page = post.GetValueOrDefault("positionType") == "1" ? rows.IndexOf(me) / PageSize : int.Parse(post.GetValueOrDefault("pageNo", "0"));
        JsonObject r = Flags(post);
        r["PageNo"] = page;
        r["ItemMax"] = PageSize;
        r["DispMax"] = rows.Count;
        r["isOutOfRank"] = false;
        r["MyRankingData"] = me.DeepClone();
        r["RankingList"] = new JsonArray(rows.Skip(page * PageSize).Take(PageSize).Select(x => (JsonNode)x).ToArray());
        return Game.Ok(r);
    }
}
