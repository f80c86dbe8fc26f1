// Stand-in for Unity's engine (UnityEngine.PlayerPrefs): typed keys kept in a JSON file at Engine's prefs path, written on each set and on Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is stored with its type letter first: "i:3", "s:text".
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Load()
        {
            string path = Engine.prefsPath;
            string text = path != null && File.Exists(path) ? File.ReadAllText(path) : "";
            values = text.Trim().Length > 0
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(text)
                : new Dictionary<string, string>();
        }

        public static void Save()
        {
            if (Engine.prefsPath != null) File.WriteAllText(Engine.prefsPath, JsonSerializer.Serialize(values));
        }

        static string Get(string key, char type)
        {
            return values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;
        }
        static void Set(string key, char type, string value)
        {
            values[key] = type + ":" + value;
            Save();
        }

        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
    }
}
