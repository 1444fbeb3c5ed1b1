// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Kept in the file that PLAYERPREFS_FILE names (else one in the user's home folder), one JSON
    /// line a change: read at first use, and appended to on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".minefield_playerprefs");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Length > 0))
                    {
                        JsonElement[] entry = JsonSerializer.Deserialize<JsonElement[]>(line);
                        values[entry[0].GetString()] = entry[1].GetString() == "i" ? entry[2].GetInt32()
                            : entry[1].GetString() == "f" ? entry[2].GetSingle() : (object)entry[2].GetString();
                    }
                }
                File.WriteAllLines(FilePath, values.Select(v => Line(v.Key, v.Value)));
                return values;
            }
        }

        static string Line(string key, object value) =>
            JsonSerializer.Serialize(new object[] { key, value is int ? "i" : value is float ? "f" : "s", value });

        /// <summary>
        /// Unlike Unity, which keeps prefs in a platform store and writes them on Save or quit,
        /// each Set here appends a line to the file at once. The first read rewrites the file with
        /// one line per key.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            File.AppendAllText(FilePath, Line(key, value) + "\n");
        }

        static T Get<T>(string key, T missing) => Values.TryGetValue(key, out object value) && value is T t ? t : missing;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(FilePath, "");
        }
    }
}
