// Stands in for the game server's Battle APIs: a story stage's battle (data/battle.json), the
// party's HP kept between waves, continues, and the rewards of a win.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server.Apis;

public static class Battle
{
    static int Int(Post post, string key) => int.TryParse(post.GetValueOrDefault(key, ""), out int v) ? v : 0;
    // A stage's battle (battle.json) with its story fields (story.json); null if it has no battles.
    static JsonObject Stage(int id)
    {
        JsonObject s = (Game.Master["battleStages"][id.ToString()] ?? Game.Master["raidStages"]?[id.ToString()])?.DeepClone().AsObject() ?? new JsonObject();
        foreach (var f in Game.Master["stages"]?[id.ToString()]?.AsObject() ?? new JsonObject()) s[f.Key] = f.Value.DeepClone();
        return s.ContainsKey("battles") ? s : null;
    }

    // How often a point reward is reached at these points (one that repeats: again every repeat_reward_point).
    static int Reached(JsonNode w, int points)
    {
        int at = (int)w["event_point"], every = (int)w["repeat_reward_point"];
        return points < at ? 0 : (int)w["is_max"] == 1 && every > 0 ? 1 + (points - at) / every : 1;
    }

    // Whether now is within a period ("yyyy-MM-dd HH:mm:ss"; an empty or missing end is open).
    static bool Now(string start, string end) =>
        (string.IsNullOrEmpty(start) || DateTime.Parse(start) <= DateTime.Now) && (string.IsNullOrEmpty(end) || DateTime.Now <= DateTime.Parse(end));

    // A stage's enemy (battle.json), or a raid boss (raid.json).
    static JsonObject Enemy(JsonNode id) => (Game.Master["enemies"][id.ToString()] ?? Game.Master["raidEnemies"][id.ToString()]).AsObject();
    static JsonObject Clears => (Game.Player["stage_clears"] ??= new JsonObject()).AsObject();
    static JsonObject Fight => Game.Player["battle"].AsObject();

    // The deck's user cats in deck order.
    static JsonObject[] Party(int deckNo) => Game.Cats.Select(c => c.AsObject()).Where(c => (int)c["deck_no"] == deckNo)
        .OrderBy(c => (int)c["deck_order"]).ToArray();

    // deckNo, stageID, friendID, startCnt [raidTimeMode, raidUserID] -> the party, the stage and its
    // waves of enemies; a raid fight spends its paw points (time mode 1: the most) and fights the boss found.
    public static JsonObject init(Post post)
    {
        int deckNo = Int(post, "deckNo"), stageId = Int(post, "stageID");
        JsonObject stage = Stage(stageId);
        if (stage == null) return new JsonObject { ["result_code"] = 200, ["status"] = 202, ["text"] = "このステージはないにゃ！", ["result"] = new JsonObject() };
        if (!Now((string)stage["stage_start_time"], (string)stage["stage_end_time"]))
            return new JsonObject { ["result_code"] = 200, ["status"] = 201, ["result"] = new JsonObject() };
        if (post.ContainsKey("raidUserID") && !Raid(post, stage))
            return new JsonObject { ["result_code"] = 200, ["status"] = 202, ["text"] = "にくきゅうポイントが足りないにゃ！", ["result"] = new JsonObject() };
        Game.Player["battle"] = new JsonObject { ["deck_no"] = deckNo, ["stage_id"] = stageId, ["friend_id"] = Int(post, "friendID"), ["raid_user_id"] = stage["raid_user_id"]?.DeepClone() };
        var s = new JsonObject();
        foreach (var pair in stage) if (pair.Key != "battles") s[pair.Key] = pair.Value.DeepClone();
        s["clear_num"] = (int?)Clears[stageId.ToString()] ?? 0;
        var enemies = new JsonObject();
        var skills = new JsonObject();
        JsonArray battles = stage["battles"].AsArray();
        for (int b = 0; b < battles.Count; b++)
        {
            var wave = new JsonObject();
            foreach (JsonNode id in battles[b].AsArray())
            {
                JsonObject e = Enemy(id);
                wave["enemyNo" + (wave.Count + 1)] = e.DeepClone();
                foreach (string k in ((string)e["enemy_skill_table"]).Split(',').Where(k => k != "0"))
                    skills["dogSkill" + k] = Game.Master["dogSkills"][k].DeepClone();
            }
            enemies["battleID" + (b + 1)] = wave;
        }
        var party = new JsonObject();
        foreach (JsonObject cat in Party(deckNo)) party["deckOrder" + (party.Count + 1)] = Game.DeckCat(cat);
        return Game.Ok(new JsonObject
        {
            ["UserData"] = Game.UserData(), ["UserCatData"] = party, ["StageData"] = s,
            ["EnemyData"] = enemies, ["EnemySkillData"] = skills, ["FriendCatData"] = FriendCat(Friend()),
        });
    }

    // Spends the fight's paw points and puts the raid's keys in the stage; false if too few.
    static bool Raid(Post post, JsonObject stage)
    {
        JsonObject raid = Game.Master["raid"].AsObject(), np = raid["UserRaidNPData"].AsObject();
        int mode = Int(post, "raidTimeMode"), cost = (int)raid[mode == 1 ? "MaxRaidBattleCount" : "MinRaidBattleCount"];
        if ((int)np["nikukyu_point"] < cost) return false;
        np["nikukyu_point"] = (int)np["nikukyu_point"] - cost;
        JsonNode found = raid["UserRaidAppearData"].AsArray().First(a => (int)a["user_id"] == Int(post, "raidUserID"));
        stage["raid_time"] = raid["raidTime"][mode].DeepClone();
        stage["raid_user_id"] = found["user_id"].DeepClone();
        stage["raid_left_hp"] = found["left_hp"].DeepClone();
        return true;
    }

    // The support friend of this battle (story.json's friends), if any.
    static JsonObject Friend() => Game.Master["friends"]?.AsArray().Select(f => f.AsObject())
        .FirstOrDefault(f => (int)f["friend_id"] == (int)Fight["friend_id"]);

    // The friend's cat fights beside the party (R-DeckCat + isFriend); its stats grow with its level.
    static JsonObject FriendCat(JsonObject f)
    {
        if (f == null) return null;
        int lv = (int)f["cat_lv"];
        JsonObject cat = Game.DeckCat(new JsonObject
        {
            ["cat_id"] = f["cat_id"].DeepClone(), ["cat_name"] = Game.MasterCat((int)f["cat_id"])["cat_name"].DeepClone(), ["deck_no"] = 0, ["deck_order"] = 0,
            ["cat_lv"] = lv, ["cat_exp"] = 0, ["cat_max_hp"] = 80 + 10 * lv, ["cat_hp"] = 80 + 10 * lv, ["cat_atk"] = 100 + 10 * lv, ["cat_speed"] = 5, ["accessory"] = new JsonArray(),
        });
        cat["isFriend"] = (int)f["status"] == 2 ? 1 : 0;
        cat["leader_skill_status"] = Game.Master["leaderSkills"][f["cat_leader_skill_id"].ToString()].DeepClone();
        return cat;
    }

    // catHpStr ("a,b,c" in deck order) -> the party's HP is kept.
    static void KeepHp(Post post)
    {
        string[] hp = post.GetValueOrDefault("catHpStr", "").Split(',');
        JsonObject[] party = Party((int)Fight["deck_no"]);
        for (int i = 0; i < party.Length && i < hp.Length; i++)
            if (int.TryParse(hp[i], out int v)) party[i]["cat_hp"] = Math.Max(0, v);
    }

    public static JsonObject hpUpdate(Post post)
    {
        KeepHp(post);
        return Game.Ok(new JsonObject());
    }

    // itemType (1 can, 2 fish) -> the party is revived for one of them.
    public static JsonObject rebirth(Post post)
    {
        string item = Int(post, "itemType") == 1 ? "can" : "fish";
        Game.User[item] = Math.Max(0, (int)Game.User[item] - 1);
        return Game.Ok(new JsonObject { ["can"] = (int)Game.User["can"], ["fish"] = (int)Game.User["fish"] });
    }

    public static JsonObject lose(Post post)
    {
        KeepHp(post);
        var r = new JsonObject();
        RaidEnd(post, r);
        Game.Player.Remove("battle");
        return Game.Ok(r);
    }

    // raidHp -> the found boss keeps the HP left, the player's damage is logged and is its ranking
    // points; the one who beats it gets its reward.
    static void RaidEnd(Post post, JsonObject r)
    {
        if (Fight["raid_user_id"] == null) return;
        JsonObject raid = Game.Master["raid"].AsObject();
        JsonArray found = raid["UserRaidAppearData"].AsArray();
        int i = found.Select(a => (int)a["user_id"]).ToList().IndexOf((int)Fight["raid_user_id"]);
        JsonNode boss = found[i];
        int hp = Math.Max(0, Int(post, "raidHp")), damage = (int)boss["left_hp"] - hp;
        boss["left_hp"] = hp;
        raid["UserRaidDamageData"][i].AsArray().Add(new JsonObject { ["user_id"] = Game.User["user_id"].DeepClone(), ["user_name"] = Game.User["player_name"].DeepClone(), ["damage"] = damage });
        r["ResultRaidRankingPoint"] = new JsonObject { ["ranking_point"] = damage.ToString() };
        JsonNode reward = raid["RaidRewardData"].AsArray().FirstOrDefault(w => (int)w["area_id"] == (int)boss["area_id"] && (int)w["raid_lv"] == (int)boss["raid_lv"]);
        if (hp > 0 || reward == null) return;
        r["ResultRaidRewardData"] = Given(reward, "討伐報酬");
    }

    // A reward row given (as a gift is), as the reward windows read it: {reward_type, reward_id, reward_title, reward_text}.
    static JsonObject Given(JsonNode w, string title)
    {
        Gift.Give((int)w["reward_type"], (int)w["reward_id"], (int)w["reward_num"]);
        return new JsonObject { ["reward_type"] = w["reward_type"].DeepClone(), ["reward_id"] = w["reward_id"].DeepClone(),
            ["reward_title"] = title, ["reward_text"] = w["reward_name"] + "×" + w["reward_num"] };
    }

    // starNum, catHpStr ... -> exp and bells for the win, the dropped cats join the box.
    public static JsonObject result(Post post)
    {
        KeepHp(post);
        int stageId = (int)Fight["stage_id"];
        JsonObject stage = Stage(stageId);
        int clearNum = ((int?)Clears[stageId.ToString()] ?? 0) + 1;
        Clears[stageId.ToString()] = clearNum;
        // Exp: the defeated enemies'; bells: the stage's.
        JsonObject[] enemies = stage["battles"].AsArray().SelectMany(w => w.AsArray()).Select(Enemy).ToArray();
        int stars = Int(post, "starNum"), bell = (int)stage["stage_get_bell"], exp = enemies.Sum(e => (int)e["enemy_get_exp"]);
        Game.User["bell"] = (int)Game.User["bell"] + bell;
        Game.User["player_exp"] = (int)Game.User["player_exp"] + exp;

        var deck = new JsonObject();
        foreach (JsonObject cat in Party((int)Fight["deck_no"]))
        {
            JsonObject m = Game.MasterCat((int)cat["cat_id"]);
            int rarity = (int)m["cat_rarity"], preLv = (int)cat["cat_lv"], preExp = (int)cat["cat_exp"];
            int lv = preLv, e = preExp + exp;
            while (lv < Game.Master["catExp"][rarity.ToString()].AsArray().Count && e >= Game.CatNextExp(rarity, lv)) lv++;
            cat["cat_lv"] = lv;
            cat["cat_exp"] = e;
            deck["deckOrder" + (deck.Count + 1)] = new JsonObject
            {
                ["cat_id"] = m["cat_id"].DeepClone(), ["cat_chara_id"] = m["cat_chara_id"].DeepClone(), ["evo_step_num"] = m["evo_step_num"].DeepClone(),
                ["cat_pre_lv"] = preLv, ["cat_pre_exp"] = preExp, ["cat_pre_min_exp"] = MinExp(rarity, preLv), ["cat_pre_max_exp"] = Game.CatNextExp(rarity, preLv),
                ["cat_lv"] = lv, ["cat_exp"] = e, ["cat_now_min_exp"] = MinExp(rarity, lv), ["cat_now_max_exp"] = Game.CatNextExp(rarity, lv),
            };
        }

        var drops = new JsonArray();
        foreach (JsonObject enemy in enemies)
        {
            JsonNode drop = enemy["drop_status"];
            if (drop == null || (int)drop["drop_type"] != 1) continue;
            drops.Add(drop.DeepClone());
            Game.AddCat((int)drop["drop_cat_id"]);
        }
        // The stage's reward for this clear count (story.json), given.
        JsonNode clear = Game.Master["stageRewards"].AsArray().FirstOrDefault(w => (int)w["stage_id"] == stageId && (int)w["clear_times"] == clearNum);
        JsonObject f = Friend();
        var r = new JsonObject
        {
            ["ResultRewardData"] = clear == null ? null : Given(clear, clearNum + "回目"),
            ["ResultFriendData"] = f == null ? null : new JsonObject
            {
                ["isFriend"] = (int)f["status"] == 2 ? 1 : 0, ["user_id"] = f["friend_id"].DeepClone(), ["player_name"] = f["friend_name"].DeepClone(),
                ["player_lv"] = f["friend_player_lv"].DeepClone(), ["cat_id"] = f["cat_id"].DeepClone(), ["cat_rarity"] = f["cat_rarity"].DeepClone(),
                ["element"] = f["cat_element"].DeepClone(), ["cat_lv"] = f["cat_lv"].DeepClone(),
            },
            ["ResultBattleData"] = new JsonObject { ["exp"] = exp, ["rank"] = Math.Clamp(stars + 1, 1, 4), ["bonus"] = "", ["bell"] = bell },
            ["ResultDeckData"] = deck, ["ResultDropData"] = drops, ["ResultDropItemData"] = new JsonArray(),
        };
        // An event area's points: the defeated enemies'; the point rewards they reach are given.
        int area = (int)stage["area_id"], got = enemies.Sum(e => (int)e["get_event_point"]);
        JsonArray rewards = Story.EventRewards(area);
        if (rewards != null)
        {
            JsonObject user = Story.EventPoints(area, got);
            int now = (int)user["event_point"];
            var reached = new JsonArray();
            foreach (JsonNode w in rewards)
            {
                int times = Reached(w, now) - Reached(w, now - got);
                if (times == 0) continue;
                Gift.Give((int)w["reward_type"], (int)w["reward_id"], (int)w["reward_num"] * times);
                reached.Add(w.DeepClone());
            }
            user["get_point"] = got;
            user["get_ranking_point"] = got;
            r["UserPointData"] = user;
            r["EventPointRewardData"] = reached;
        }
        RaidEnd(post, r);
        Game.Player.Remove("battle");
        return Game.Ok(r);
    }

    // The opening battle (after userCreate): the first deck against stage 0, the opening (story.json).
    public static JsonObject opningInit(Post post) => init(new Post { ["deckNo"] = "1", ["stageID"] = "0" });
    static int MinExp(int rarity, int lv) => lv > 1 ? Game.CatNextExp(rarity, lv - 1) : 0;
}
