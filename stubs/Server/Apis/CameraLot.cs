// Stands in for the game server's CameraLot APIs: naming a cat, a camera lottery's lineup.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class CameraLot
{
    // cameraColor, rank, colorImpossible, onlySR, freeTime, lotID -> DataCamera [{cat_id, rarity,
    // name, element}]: the cats the lot (freeTime: the photo) can bring.
    public static JsonObject initCameraGachaList(Post post)
    {
        int[] ids = post.GetValueOrDefault("freeTime") == "1" ? CameraGacha.SelfLineup(post) : CameraGacha.Lot(post);
        return Game.Ok(new JsonObject { ["DataCamera"] = new JsonArray(ids.Select(Game.MasterCat).Select(m => (JsonNode)new JsonObject
        {
            ["cat_id"] = m["cat_id"].DeepClone(), ["rarity"] = m["cat_rarity"].DeepClone(), ["name"] = m["cat_name"].DeepClone(), ["element"] = m["element"].DeepClone(),
        }).ToArray()) });
    }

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
