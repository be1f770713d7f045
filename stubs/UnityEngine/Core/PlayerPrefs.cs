// Headless stand-in for the Unity engine: PlayerPrefs, kept in memory and written by Save to one file.
// The folder of that file is chosen by the environment variable PLAYERPREFS_DIR; without it the
// preferences live in memory only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, FileName);
            }
        }

        /// <summary>Reads the saved file again (as a restart of the game would), dropping unsaved changes.</summary>
        public static void Load()
        {
            // Unity's PlayerPrefs has no public Load method and reads its stored values by itself.
            values = new Dictionary<string, object>();
            string path = FilePath;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture); break;
                    case "f": values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture); break;
                    case "s": values[key] = Uri.UnescapeDataString(parts[2]); break;
                }
            }
        }

        /// <summary>
        /// Only this call writes the file. Unity also writes the preferences to disk itself when
        /// the application quits.
        /// </summary>
        public static void Save()
        {
            string path = FilePath;
            if (path == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                string key = Uri.EscapeDataString(pair.Key);
                switch (pair.Value)
                {
                    case int i: lines.Add("i\t" + key + "\t" + i.ToString(CultureInfo.InvariantCulture)); break;
                    case float f: lines.Add("f\t" + key + "\t" + f.ToString("R", CultureInfo.InvariantCulture)); break;
                    case string s: lines.Add("s\t" + key + "\t" + Uri.EscapeDataString(s)); break;
                }
            }
            File.WriteAllLines(path, lines);
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
    }
}
