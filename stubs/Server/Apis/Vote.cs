// Stands in for the game server's Vote APIs: the character vote (data "vote": period, cats, reward
// tiers, a new player's tickets); the player's tickets and votes are kept in the player data.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Vote
{
    static JsonNode Data => Game.Master["vote"];
    static int Tickets => (int?)Game.Player["vote_ticket_num"] ?? (int)Data["tickets"];
    static int Votes => (int?)Game.Player["vote_num"] ?? 0;

    // Home/init's VoteTimeData: the vote's id and period.
    internal static JsonObject TimeData() => new()
    {
        ["vote_id"] = Data["vote_id"].DeepClone(), ["start_time"] = Data["start_time"].DeepClone(), ["end_time"] = Data["end_time"].DeepClone(),
    };

    static JsonArray Rewards(System.Func<int, bool> which) => new(Data["rewards"].AsArray().Where(x => which((int)x["vote_num"]))
        .Select(x => { JsonObject o = x.DeepClone().AsObject(); o["is_clear"] = Votes >= (int)x["vote_num"] ? 1 : 0; return (JsonNode)o; }).ToArray());

    public static JsonObject getVoteList(Post post) => Game.Ok(new JsonObject
    {
        ["VoteId"] = Data["vote_id"].DeepClone(), ["voteTicketNum"] = Tickets, ["VoteCatList"] = Data["cats"].DeepClone(),
    });

    public static JsonObject getVoteRewardList(Post post) => Game.Ok(new JsonObject
    {
        ["VoteId"] = Data["vote_id"].DeepClone(), ["UserVoteNum"] = Votes, ["VoteRewardList"] = Rewards(n => true), ["VoteTimeData"] = TimeData(),
    });

    // voteId, catCharaId -> a ticket is voted; the tiers reached now are given.
    public static JsonObject executeVote(Post post)
    {
        string message = "投票チケットが足りないにゃ！";
        JsonArray cleared = new();
        if (Tickets > 0 && Data["cats"].AsArray().Any(c => c["cat_chara_id"].ToString() == post.GetValueOrDefault("catCharaId")))
        {
            Game.Player["vote_ticket_num"] = Tickets - 1;
            Game.Player["vote_num"] = Votes + 1;
            cleared = Rewards(n => n == Votes);
            foreach (JsonNode x in cleared) Gift.Give((int)x["reward_type"], (int)x["reward_id"], (int)x["reward_num"]);
            message = "投票したにゃ！";
        }
        return Game.Ok(new JsonObject { ["VoteId"] = Data["vote_id"].DeepClone(), ["voteTicketNum"] = Tickets, ["message"] = message, ["clearRewardList"] = cleared });
    }
}
