// Stands in for the game server's database: one player's data in memory, loaded at start from
// data/*.json (master data) and data/player.json (the initial player), and the records that
// several APIs build from them (shared/server-api.md 2.2).
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server;

public static class Game
{
    public static JsonObject Master, Player;

    public static void Load(string dir)
    {
        // master.json and every other data file but player.json: one file a part of the game.
        Master = new JsonObject();
        foreach (string file in Directory.GetFiles(dir, "*.json").Where(f => Path.GetFileName(f) != "player.json").Order())
            foreach (var pair in JsonNode.Parse(File.ReadAllText(file)).AsObject().ToList())
                Master[pair.Key] = pair.Value.DeepClone();
        Player = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "player.json"))).AsObject();
    }

    public static JsonObject Ok(JsonNode result) => new() { ["result_code"] = 200, ["result"] = result };
    public static JsonObject Code(int code) => new() { ["result_code"] = code };

    public static JsonObject User => Player["user"].AsObject();
    public static JsonArray Cats => Player["cats"].AsArray();
    public static JsonObject MasterCat(int catId) => Master["cats"][catId.ToString()].AsObject();
    public static int ItemNum(int itemId) => (int?)Player["items"][itemId.ToString()] ?? 0;

    // A new cat of the player's: the master cat at level 1, in no deck; its user cat id.
    public static int AddCat(int catId)
    {
        int id = Cats.Max(c => (int)c["user_cat_id"]) + 1;
        Cats.Add(new JsonObject
        {
            ["user_cat_id"] = id, ["cat_id"] = catId, ["cat_name"] = MasterCat(catId)["cat_name"].DeepClone(),
            ["deck_no"] = 0, ["deck_order"] = 0, ["cat_lv"] = 1, ["cat_exp"] = 0,
            ["cat_max_hp"] = 90, ["cat_hp"] = 90, ["cat_atk"] = 100, ["cat_speed"] = 5, ["accessory"] = new JsonArray(),
        });
        return id;
    }

    // Exp a cat of this rarity needs for its next level (the table's last entry at the cap).
    public static int CatNextExp(int rarity, int lv)
    {
        JsonArray table = Master["catExp"][rarity.ToString()].AsArray();
        return (int)table[Math.Min(lv, table.Count) - 1];
    }

    // R-User: the stored record plus the cat count and the level's exp bounds.
    public static JsonObject UserData()
    {
        JsonObject u = User.DeepClone().AsObject();
        JsonArray exp = Master["playerExp"].AsArray();
        int lv = (int)u["player_lv"];
        u["player_min_exp"] = (int)exp[lv - 1];
        u["player_max_exp"] = (int)exp[Math.Min(lv, exp.Count - 1)];
        u["user_cat_num"] = Cats.Count;
        return u;
    }

    static readonly string[] DeckCatKeys =
    {
        "deck_no", "deck_order", "user_cat_id", "cat_id", "cat_chara_id", "cat_name", "cat_lv", "cat_exp",
        "cat_next_exp", "cat_max_hp", "cat_hp", "cat_atk", "cat_speed", "evo_step_num", "element", "cat_rarity",
        "weapon_type", "cat_color", "cat_hp_left_time", "nade_left_time", "rebirth_left_time", "cancel_value",
        "cat_goro_speed", "cat_star_type", "combo_max", "combo_timing", "combo_atk_per", "def",
        "cat_skill_disable_guard", "cat_trade_disable_guard", "accessory",
    };

    // R-DeckCat: each key from the user cat, else its master cat, else 0; with its skill and, as
    // leader (deck order 1), its leader skill.
    public static JsonObject DeckCat(JsonObject cat)
    {
        JsonObject master = MasterCat((int)cat["cat_id"]);
        var o = new JsonObject();
        foreach (string k in DeckCatKeys) o[k] = (cat[k] ?? master[k] ?? 0).DeepClone();
        o["cat_next_exp"] = CatNextExp((int)o["cat_rarity"], (int)o["cat_lv"]);
        o["skill_status"] = Master["catSkills"][master["cat_skill_id"].ToString()].DeepClone();
        if ((int)o["deck_order"] == 1)
            o["leader_skill_status"] = Master["leaderSkills"][master["cat_leader_skill_id"].ToString()].DeepClone();
        return o;
    }

    // UserCatData: deckNo1..4 -> deckOrder1..N -> R-DeckCat over R-UserCat (the raid's member
    // window reads them as user cats); empty decks are left out.
    public static JsonObject Decks()
    {
        var decks = new JsonObject();
        for (int d = 1; d <= 4; d++)
        {
            var deck = new JsonObject();
            foreach (JsonObject cat in Cats.Select(c => c.AsObject()).Where(c => (int)c["deck_no"] == d).OrderBy(c => (int)c["deck_order"]))
            {
                JsonObject o = Apis.DeckEdit.UserCat(cat);
                foreach (var p in DeckCat(cat)) o[p.Key] = p.Value?.DeepClone();
                deck["deckOrder" + (deck.Count + 1)] = o;
            }
            if (deck.Count > 0) decks["deckNo" + d] = deck;
        }
        return decks;
    }
}
