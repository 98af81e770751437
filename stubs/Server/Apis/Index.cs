// Stands in for the game server's Index APIs: registering the device, naming the player and logging in.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Index
{
    const int NameMax = 10;

    // uniqueID, os_type -> {user_id}; the one account is keyed by the client's uniqueID.
    public static JsonObject regist(Post post)
    {
        Game.Player["unique_id"] = post.GetValueOrDefault("uniqueID", "");
        return Game.Ok(new JsonObject { ["user_id"] = Game.User["user_id"].DeepClone() });
    }

    // uniqueID -> the title's master data: master "login" (bundle versions, loading tips, item exp)
    // plus allExpData, each cat rarity's exp that reaches each level (CatExpTableData.getLv reads it so).
    public static JsonObject login(Post post)
    {
        JsonObject r = Game.Master["login"].DeepClone().AsObject();
        var exp = new JsonArray();
        foreach (var pair in Game.Master["catExp"].AsObject())
            for (int lv = 1; lv <= pair.Value.AsArray().Count; lv++)
                exp.Add(new JsonObject { ["cat_rarity"] = int.Parse(pair.Key), ["cat_lv"] = lv, ["cat_next_exp"] = lv > 1 ? Game.CatNextExp(int.Parse(pair.Key), lv - 1) : 0 });
        r["allExpData"] = exp;
        return Game.Ok(r);
    }

    // name -> {success, detail}: detail is the message the client shows on failure.
    public static JsonObject validate(Post post) => Game.Ok(Check(post.GetValueOrDefault("name", "")));

    // name, os_type -> {success, detail}; names the player, who has not yet fought the opening battle.
    public static JsonObject userCreate(Post post)
    {
        JsonObject check = Check(post.GetValueOrDefault("name", ""));
        if ((bool)check["success"])
        {
            Game.User["player_name"] = post["name"].Trim();
            Game.Player["created"] = true;
            Game.Player["opening_battle_done"] = false;
        }
        return Game.Ok(check);
    }

    // name, os_type -> {success, detail}; renames the player.
    public static JsonObject changePlayerName(Post post)
    {
        JsonObject check = Check(post.GetValueOrDefault("name", ""));
        if ((bool)check["success"]) Game.User["player_name"] = post["name"].Trim();
        return Game.Ok(check);
    }

    static JsonObject Check(string name)
    {
        int length = new StringInfo(name.Trim()).LengthInTextElements;
        string detail = length == 0 ? "名前を入力してほしいにゃ！"
            : length > NameMax ? $"名前は{NameMax}文字以内にしてほしいにゃ！" : "";
        return new JsonObject { ["success"] = detail == "", ["detail"] = detail };
    }
}
