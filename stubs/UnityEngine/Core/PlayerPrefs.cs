// Stand-in for UnityEngine.PlayerPrefs: int/float/string values kept in a JSON file under Application.persistentDataPath (saved on Save() and at the end of each frame that changed them).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Nothing here throws this, whereas Unity throws it when a value would exceed the allotted
    /// storage space.
    /// </summary>
    public class PlayerPrefsException : System.Exception { public PlayerPrefsException(string error) : base(error) { } }

    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;   // key -> [kind ("i","f","s"), value]
        static bool changed;
        static string FilePath { get { return Path.Combine(Engine.DataPath, "playerprefs.json"); } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string[]>();
                try { if (File.Exists(FilePath)) values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? values; }
                catch (System.Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
                return values;
            }
        }

        static void Set(string key, string kind, string value) { Values[key] = new[] { kind, value }; changed = true; }
        static string Get(string key, string kind) { string[] v; return Values.TryGetValue(key, out v) && v.Length == 2 && v[0] == kind ? v[1] : null; }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var s = Get(key, "i"); return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var s = Get(key, "f"); return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) changed = true; }
        public static void DeleteAll() { Values.Clear(); changed = true; }

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            changed = false;
        }

        internal static void SaveIfChanged() { if (changed) Save(); }
        internal static void ResetState() { SaveIfChanged(); values = null; changed = false; }
    }
}
