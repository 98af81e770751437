// Stands in for the game server's Home APIs: the home screen's data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Home
{
    // [nowTime] -> the home screen (server-api.md 2.3, Home/init); the static keys come from the
    // master data's "home".
    public static JsonObject init(Post post)
    {
        JsonObject p = Game.Player, m = Game.Master;
        DateTime now = DateTime.Now;
        string today = now.ToString("yyyy-MM-dd");
        var r = new JsonObject
        {
            ["UserData"] = Game.UserData(),
            ["UserCatData"] = Game.Decks(),
            ["loginBonus"] = (string)p["last_login"] != today,
            ["selfCameraGachaNum"] = p["self_camera_gacha_num"].DeepClone(),
        };
        p["last_login"] = today;
        foreach (var pair in m["home"].AsObject()) r[pair.Key] = pair.Value?.DeepClone();
        r["VoteTimeData"] = Vote.TimeData();
        // The raid (data/raid.json) when it is on: its keys over the home's.
        if ((bool?)m["raid"]?["on"] == true) foreach (var pair in m["raid"].AsObject()) if (pair.Key != "on") r[pair.Key] = pair.Value?.DeepClone();

        // Owned cats whose birthday ("M月d日") is today.
        string day = $"{now.Month}月{now.Day}日";
        var born = Game.Cats.Select(c => (int)c["cat_id"]).Distinct().Select(Game.MasterCat)
            .Where(c => (string)c["cat_birthday"] == day).ToList();
        r["birthDayCatName"] = string.Join(",", born.Select(c => (string)c["cat_name"]));
        r["birthDayCatID"] = string.Join(",", born.Select(c => (int)c["cat_id"]));

        JsonObject neko = r["Nekojarasi"].AsObject();
        foreach (var pair in Nekojarasi()) neko[pair.Key] = pair.Value.DeepClone();

        JsonObject milk = m["milk"].AsObject();
        r["milkData"] = new JsonObject
        {
            ["item_num"] = Game.ItemNum((int)milk["item_id"]),
            ["item_name"] = milk["item_name"].DeepClone(),
            ["pre_text"] = milk["pre_text"].DeepClone(),
        };
        return Game.Ok(r);
    }

    // The deck cat at deckNo/deckOrder.
    static JsonObject DeckCat(Post post) => Game.Cats.Select(c => c.AsObject()).First(c =>
        (int)c["deck_no"] == int.Parse(post["deckNo"]) && (int)c["deck_order"] == int.Parse(post["deckOrder"]));

    static long Now => DateTimeOffset.Now.ToUnixTimeSeconds();

    // deckNo, deckOrder -> healStatus: petting a hurt cat heals heal_per % of its max HP, then
    // waits wait_sec before the next heal (heal_value 0 meanwhile).
    public static JsonObject nadeHeal(Post post)
    {
        JsonObject cat = DeckCat(post), rule = Game.Master["nadeHeal"].AsObject();
        int hp = (int)cat["cat_hp"], max = (int)cat["cat_max_hp"], heal = 0;
        long left = ((long?)cat["next_nade_at"] ?? 0) - Now;
        if (left <= 0 && hp < max)
        {
            heal = Math.Min(max - hp, Math.Max(1, max * (int)rule["heal_per"] / 100));
            cat["cat_hp"] = hp += heal;
            cat["next_nade_at"] = Now + (left = (int)rule["wait_sec"]);
        }
        return Game.Ok(new JsonObject { ["healStatus"] = new JsonObject { ["heal_value"] = heal, ["cat_hp"] = hp, ["nade_left_time"] = Math.Max(0, left) } });
    }

    // deckNo, deckOrder -> healStatus: a can fills a hurt cat's HP.
    public static JsonObject canHeal(Post post)
    {
        JsonObject cat = DeckCat(post), u = Game.User;
        if ((int)u["can"] > 0 && (int)cat["cat_hp"] < (int)cat["cat_max_hp"])
        {
            u["can"] = (int)u["can"] - 1;
            cat["cat_hp"] = (int)cat["cat_max_hp"];
        }
        return Game.Ok(new JsonObject { ["healStatus"] = new JsonObject { ["cat_hp"] = cat["cat_hp"].DeepClone(), ["can_num"] = u["can"].DeepClone() } });
    }

    // areaID -> can_num: a can fills the paw points (3) when the player has one.
    public static JsonObject raidCanHeal(Post post)
    {
        JsonObject u = Game.User, np = Game.Master["raid"]["UserRaidNPData"].AsObject();
        if ((int)u["can"] > 0)
        {
            u["can"] = (int)u["can"] - 1;
            np["nikukyu_point"] = 3;
            np["use_left_time"] = 0;
        }
        return Game.Ok(new JsonObject { ["can_num"] = u["can"].DeepClone() });
    }

    // areaID -> UserRaidStatus: the friends are asked to help (2 = may ask, 3 = asked).
    public static JsonObject sendRaidHelpForFriend(Post post)
    {
        JsonObject raid = Game.Master["raid"].AsObject();
        if ((int)raid["UserRaidStatus"] == 2) raid["UserRaidStatus"] = 3;
        return Game.Ok(new JsonObject { ["UserRaidStatus"] = raid["UserRaidStatus"].DeepClone() });
    }

    // -> the support friends for a raid fight and their leader skills.
    public static JsonObject getRaidFriendInfo(Post post)
    {
        JsonArray friends = Game.Master["supportFriends"].AsArray();
        return Game.Ok(new JsonObject
        {
            ["FriendData"] = friends.DeepClone(),
            ["FriendLeaderSkillData"] = new JsonArray(friends.Select(f => Game.Master["leaderSkills"][f["cat_leader_skill_id"].ToString()].DeepClone()).ToArray()),
        });
    }

    // useItemType (0 normal, 1 mofumofu) -> Nekojarasi: a teaser starts when none is in use and
    // the normal one is not waiting, or a mofumofu one is owned.
    public static JsonObject exeNekojarasi(Post post)
    {
        JsonObject n = Game.Player["nekojarasi"].AsObject(), time = Game.Master["nekojarasiTime"].AsObject();
        JsonObject now = Nekojarasi();
        bool mofu = post.GetValueOrDefault("useItemType") == "1";
        if ((int)now["usingItem"] < 0 && (mofu ? (int)n["mofumofuNum"] > 0 : (int)now["waitSec"] <= 0))
        {
            n["usingItem"] = mofu ? 1 : 0;
            n["endAt"] = Now + (int)time[mofu ? "mofumofu_sec" : "normal_sec"];
            if (mofu) n["mofumofuNum"] = (int)n["mofumofuNum"] - 1;
            else n["waitAt"] = Now + (int)time["normal_wait_sec"];
        }
        JsonObject r = Game.Master["home"]["Nekojarasi"].DeepClone().AsObject();
        foreach (var pair in Nekojarasi()) r[pair.Key] = pair.Value.DeepClone();
        return Game.Ok(new JsonObject { ["Nekojarasi"] = r });
    }

    // The player's teaser now: the one in use (-1 when it has ended), its seconds left, the
    // normal one's wait and the mofumofu ones owned.
    static JsonObject Nekojarasi()
    {
        JsonObject n = Game.Player["nekojarasi"].AsObject();
        long end = ((long?)n["endAt"] ?? 0) - Now, wait = ((long?)n["waitAt"] ?? 0) - Now;
        return new JsonObject
        {
            ["usingItem"] = end > 0 ? (int)n["usingItem"] : -1, ["endSec"] = (int)Math.Max(0, end),
            ["waitSec"] = (int)Math.Max(0, wait), ["mofumofuNum"] = n["mofumofuNum"].DeepClone(),
        };
    }
}
