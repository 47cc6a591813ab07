// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.json in
// Application.persistentDataPath. A Get of a key stored as another type gives the default.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string[]> values;

        static Dictionary<string, string[]> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (loadedFrom != file)
            {
                loadedFrom = file;
                values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
            }
            return values;
        }

        static void Set(string key, string type, string value)
        {
            Values()[key] = new[] { type, value };
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }

        static string Get(string key, string type)
        {
            return Values().TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values().Remove(key))
            {
                File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
            }
        }

        public static void SetString(string key, string value) { Set(key, "string", value); }
        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
    }
}
