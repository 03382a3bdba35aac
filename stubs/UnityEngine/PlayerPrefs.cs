// Stand-in for the engine (UnityEngine): PlayerPrefs, kept in one file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static bool dirty;
        /// The file that the values in memory were read from, and are written back to.
        static string file;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    // The values live in one JSON file under persistentDataPath here. Unity keeps
                    // them per platform, such as in the registry on Windows.
                    file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Put<T>(string key, T value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            dirty = true;
        }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            if (!Values.TryGetValue(key, out JsonElement e)) return defaultValue;
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
        }

        public static void Save()
        {
            dirty = true;
            Flush();
        }

        internal static void Flush()
        {
            if (!dirty || values == null) return;
            File.WriteAllText(file, JsonSerializer.Serialize(values));
            dirty = false;
        }

        /// Drops what is held in memory; the next read takes the file, as a new run does.
        internal static void Reload()
        {
            values = null;
            dirty = false;
        }
    }
}
