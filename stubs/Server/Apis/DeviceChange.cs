// Stands in for the game server's DeviceChange APIs: preparing a transfer (the ID and a password)
// and taking it on another device.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class DeviceChange
{
    // The transfer ID (the player code).
    public static JsonObject getPlayerCode(Post post) => Game.Ok(new JsonObject { ["user_id"] = Game.User["player_code"].DeepClone() });

    // passward -> success; kept for the transfer (at least 7 characters, as the client asks).
    public static JsonObject sendDeviceChangePassward(Post post)
    {
        string password = post.GetValueOrDefault("passward", "");
        if (password.Length >= 7) Game.Player["transfer_password"] = password;
        return Game.Ok(new JsonObject { ["success"] = password.Length >= 7 });
    }

    // playerCode, passward -> success, message: this device (its uniqueID) takes over the player
    // whose transfer password was set.
    public static JsonObject sendDeviceChangeAttestation(Post post)
    {
        string password = (string)Game.Player["transfer_password"];
        bool ok = password != null && post.GetValueOrDefault("passward", "") == password
            && post.GetValueOrDefault("playerCode", "") == (string)Game.User["player_code"];
        if (ok)
        {
            Game.Player["unique_id"] = post.GetValueOrDefault("uniqueID", "");
            Game.Player.Remove("transfer_password");
        }
        return Game.Ok(new JsonObject
        {
            ["success"] = ok,
            ["message"] = ok ? "引き継ぎが完了したにゃ！" : "IDかパスワードが間違ってるにゃ！",
        });
    }
}
