// Stands in for the game server's CameraLot APIs: naming a cat.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class CameraLot
{
    // userCatId, userCatName -> {success}; the name checked as Index/validate does.
    public static JsonObject sendUserCatName(Post post)
    {
        JsonObject check = Index.validate(new Post { ["name"] = post.GetValueOrDefault("userCatName", "") })["result"].AsObject();
        JsonObject cat = Game.Cats.Select(c => c.AsObject()).FirstOrDefault(c => c["user_cat_id"].ToString() == post.GetValueOrDefault("userCatId"));
        bool ok = (bool)check["success"] && cat != null;
        if (ok) cat["cat_name"] = post["userCatName"].Trim();
        return Game.Ok(new JsonObject { ["success"] = ok });
    }
}
