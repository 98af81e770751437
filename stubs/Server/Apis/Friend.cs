// Stands in for the game server's Friend APIs: the other players (data "friends"; status 0 none,
// 1 asks the player, 2 friend, 3 asked by the player), requests, the friend list and details.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Friend
{
    // friendID -> the request is kept (player "friend_applies").
    public static JsonObject applyFriend(Post post)
    {
        JsonArray applies = (Game.Player["friend_applies"] ??= new JsonArray()).AsArray();
        applies.Add(int.Parse(post.GetValueOrDefault("friendID", "0")));
        return Change(post, 0, 3, "もうフレンドか申請中だにゃ！");
    }

    static JsonArray Friends => Game.Master["friends"].AsArray();
    static JsonObject Find(string id) => Friends.Select(f => f.AsObject()).FirstOrDefault(f => f["friend_id"].ToString() == id);

    static readonly string[] RowKeys = { "friend_id", "friend_name", "friend_player_lv", "friend_last_login_time", "last_update_time",
        "cat_id", "cat_lv", "cat_element", "cat_rarity" };

    // status (1 requests to the player, 2 friends) -> result = list of those players.
    public static JsonObject getFriends(Post post)
    {
        var list = new JsonArray();
        foreach (JsonObject f in Friends.Where(f => f["status"].ToString() == post.GetValueOrDefault("status")))
            list.Add(new JsonObject(RowKeys.Select(k => KeyValuePair.Create(k, f[k].DeepClone()))));
        return new JsonObject { ["result_code"] = 200, ["result"] = list };
    }

    public static JsonObject deleteFriend(Post post) => Change(post, 2, 0, "フレンドではないにゃ！");
    public static JsonObject denyFriendApply(Post post) => Change(post, 1, 0, "申請はもうないにゃ！");
    public static JsonObject acceptFriendApply(Post post) =>
        Friends.Count(f => (int)f["status"] == 2) >= int.Parse((string)Game.User["friend_max_num"])
            ? Game.Ok(new JsonObject { ["success"] = false, ["msg"] = "フレンドがいっぱいだにゃ！" })
            : Change(post, 1, 2, "申請はもうないにゃ！");

    // friendID: the player's relation to them goes from one status to another.
    static JsonObject Change(Post post, int from, int to, string refusal)
    {
        JsonObject f = Find(post.GetValueOrDefault("friendID"));
        bool ok = f != null && (int)f["status"] == from;
        if (ok) f["status"] = to;
        Game.User["friend_request_num"] = Friends.Count(x => (int)x["status"] == 1);
        return Game.Ok(new JsonObject { ["success"] = ok, ["msg"] = ok ? "" : refusal });
    }

    // playerCode "NNNN.NNNN.NNNN" -> success, msg, friendID.
    public static JsonObject getFriendDetailByPlayerCode(Post post)
    {
        string code = post.GetValueOrDefault("playerCode");
        JsonObject f = Friends.Select(x => x.AsObject()).FirstOrDefault(x => (string)x["player_code"] == code);
        string msg = code == (string)Game.User["player_code"] ? "自分のIDだにゃ！" : f == null ? "そのIDのプレイヤーはいないにゃ！" : "";
        return Game.Ok(new JsonObject { ["success"] = msg == "", ["msg"] = msg, ["friendID"] = msg == "" ? (int)f["friend_id"] : 0 });
    }

    // The friend's cat whose detail was asked last.
    internal static JsonObject Detailed;

    // friendID -> their leader cat's card detail, their id, name and level.
    public static JsonObject getFriendDetail(Post post)
    {
        JsonObject f = Find(post.GetValueOrDefault("friendID")), cat = Detailed = Leader(f), r = Game.DeckCat(cat);
        foreach (var pair in Game.MasterCat((int)cat["cat_id"]).Concat(Game.Master["catProfile"].AsObject())) r[pair.Key] ??= pair.Value.DeepClone();
        r["cat_max_lv"] = Game.Master["catExp"][r["cat_rarity"].ToString()].AsArray().Count + 1;
        foreach (string k in new[] { "cat_love", "cat_start_exp", "cat_love_max_hp", "cat_love_atk", "cat_max_hp_camera_plus", "cat_atk_camera_plus" }) r[k] = 0;
        foreach (var pair in r["skill_status"].AsObject().Concat(r["leader_skill_status"].AsObject()).ToList()) r[pair.Key] ??= pair.Value.DeepClone();
        r["user_id"] = f["friend_id"].DeepClone();
        r["player_name"] = f["friend_name"].DeepClone();
        r["player_lv"] = f["friend_player_lv"].DeepClone();
        r["AttachAccessory"] = new JsonArray();
        return Game.Ok(r);
    }

    // A player's cat at the head of their first deck.
    internal static JsonObject Leader(JsonObject f) => f["cats"].AsArray().Select(c => c.AsObject())
        .OrderBy(c => (int)c["deck_no"]).ThenBy(c => (int)c["deck_order"]).First();
}
