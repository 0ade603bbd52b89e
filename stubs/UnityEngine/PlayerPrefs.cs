// Stands in for the Unity engine: PlayerPrefs, kept in memory and written by Save() to
// <DataFolder>/playerprefs.json (a JSON object: key -> {"type": "string"|"int"|"float", "value": "..."}).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";

        sealed class Entry
        {
            public string type { get; set; }
            public string value { get; set; }
        }

        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string dataFolder;

        /// <summary>
        /// Stand-in API: the folder Save() writes to. Setting it (even to the same folder) drops the
        /// values in memory and loads that folder's file, if any. Null keeps prefs in memory only.
        /// </summary>
        public static string DataFolder
        {
            get { return dataFolder; }
            set
            {
                dataFolder = value;
                values.Clear();
                if (value == null) return;
                string path = Path.Combine(value, FileName);
                if (!File.Exists(path)) return;
                var loaded = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path));
                foreach (var pair in loaded)
                {
                    if (pair.Value.type == "int") values[pair.Key] = int.Parse(pair.Value.value, CultureInfo.InvariantCulture);
                    else if (pair.Value.type == "float") values[pair.Key] = float.Parse(pair.Value.value, CultureInfo.InvariantCulture);
                    else values[pair.Key] = pair.Value.value;
                }
            }
        }

        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }

        /// <summary>Writes every pref to DataFolder/playerprefs.json (nothing when DataFolder is null).</summary>
        public static void Save()
        {
            // Nothing reaches disk except through this method, while Unity also writes prefs on
            // its own when the application quits.
            if (dataFolder == null) return;
            var entries = new SortedDictionary<string, Entry>(StringComparer.Ordinal);
            foreach (var pair in values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                            : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                entries[pair.Key] = new Entry { type = type, value = text };
            }
            Directory.CreateDirectory(dataFolder);
            string path = Path.Combine(dataFolder, FileName);
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(path + ".tmp", path, true);
        }
    }
}
