// Stand-in for UnityEngine.PlayerPrefs: a JSON file (path from the environment variable
// PLAYERPREFS_FILE, default "playerprefs.json" in the current directory), read on first use
// and written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (KeyValuePair<string, JsonElement> p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                    {
                        int i;
                        if (p.Value.ValueKind == JsonValueKind.String) prefs[p.Key] = p.Value.GetString();
                        else if (p.Value.TryGetInt32(out i)) prefs[p.Key] = i;
                        else prefs[p.Key] = p.Value.GetSingle();
                    }
                return prefs;
            }
        }

        /// <summary>
        /// Each Set rewrites the whole file at once; Unity keeps changes in memory and writes them
        /// only on Save or when the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
