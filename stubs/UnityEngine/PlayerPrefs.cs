// Stand-in for the game engine's PlayerPrefs (UnityEngine): key/value settings kept as JSON in the data folder's prefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> cache;

        static string FilePath { get { return Path.Combine(Engine.DataPath, "prefs.txt"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (cache == null)
                    cache = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return cache;
            }
        }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            // Every set rewrites the file at once; Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }
    }
}
