// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): typed preferences kept
// plainly in UnityEngine.PlayerPrefs under a key prefix, so they persist as PlayerPrefs do.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        /// <summary>
        /// Keys are stored as this prefix plus the key, readable as they are, where Anti-Cheat
        /// Toolkit's ObscuredPrefs encrypts both key names and values.
        /// </summary>
        const string Prefix = "ACTk.";

        public static void SetString(string key, string value) { PlayerPrefs.SetString(Prefix + key, value); }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(Prefix + key, defaultValue); }

        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Prefix + key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(Prefix + key, defaultValue); }

        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(Prefix + key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(Prefix + key, defaultValue); }

        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(Prefix + key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(Prefix + key, defaultValue ? 1 : 0) != 0; }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(Prefix + key); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Prefix + key); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
        public static void Save() { PlayerPrefs.Save(); }
    }
}
