// Stands in for the game server's Friend APIs: friend requests the player sends.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Friend
{
    // friendID -> the request is kept (player "friend_applies").
    public static JsonObject applyFriend(Post post)
    {
        JsonArray applies = (Game.Player["friend_applies"] ??= new JsonArray()).AsArray();
        applies.Add(int.Parse(post.GetValueOrDefault("friendID", "0")));
        return Game.Ok(new JsonObject());
    }
}
