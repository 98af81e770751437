// Stands in for the game server's SerialCode API: codes (data "serialCodes") that give a reward once.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class SerialCode
{
    // serialCode -> success, message; a known unused code hands its reward over.
    public static JsonObject sendSerialCode(Post post)
    {
        JsonNode c = Game.Master["serialCodes"][post.GetValueOrDefault("serialCode", "")];
        string refusal = c == null ? "シリアルコードが間違っているにゃ！" : (bool?)c["used"] == true ? "そのコードはもう使ったにゃ！"
            : !Gift.Give((int)c["type"], (int)c["id"], (int)c["num"]) ? "いっぱいで受け取れないにゃ！" : null;
        if (refusal != null) return Game.Ok(new JsonObject { ["success"] = false, ["message"] = refusal });
        c["used"] = true;
        return Game.Ok(new JsonObject { ["success"] = true, ["message"] = (string)c["name"] + " x " + (int)c["num"] + " を受け取ったにゃ！" });
    }
}
