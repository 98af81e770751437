// Stands in for the game server's Invite APIs: the player's invite code (player_code) and entering
// another player's (data "invite": the rewards; "friends": the players whose codes exist).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Invite
{
    // The invite window: whether a code may still be entered, the player's code, rewards and count.
    public static JsonObject clientInfo(Post post)
    {
        JsonObject r = Game.Master["invite"].DeepClone().AsObject();
        r["enableInputInviteCode"] = Game.Player["invited_by"] == null;
        r["playerCode"] = Game.User["player_code"].DeepClone();
        r["numPersonInvited"] = 0;
        return Game.Ok(r);
    }

    // inviteCode "NNNN.NNNN.NNNN" -> success: another player's code, once; its reward is handed over.
    public static JsonObject invitedBy(Post post)
    {
        string code = post.GetValueOrDefault("inviteCode");
        JsonNode m = Game.Master["invite"];
        bool ok = Game.Player["invited_by"] == null && Game.Master["friends"].AsArray().Any(f => (string)f["player_code"] == code)
            && Gift.Give((int)m["input_invite_code_gift_type"], (int)m["input_invite_code_gift_item_id"], (int)m["input_invite_code_gift_item_num"]);
        if (ok) Game.Player["invited_by"] = code;
        return Game.Ok(new JsonObject { ["success"] = ok });
    }
}
