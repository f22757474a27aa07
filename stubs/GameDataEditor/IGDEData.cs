// Stand-in for Game Data Editor's IGDEData base class and the extension methods its generated data classes use
// (GameDataEditor): a record bound to an item key that loads itself (data-file values, then changed values) when
// created; SchemaName gives the schema from the class name (GDE<Schema>Data); TryGet*/ToGDEDict/Merge read and
// build field dictionaries.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        public string _key;
        public string Key { get { return _key; } }

        protected IGDEData() { }

        protected IGDEData(string key)
        {
            _key = key;
            Dictionary<string, object> dict;
            GDEDataManager.Get(key, out dict);
            LoadFromDict(key, dict);
        }

        public abstract Dictionary<string, object> SaveToDict();
        public abstract void UpdateCustomItems(bool rebuildKeyList);
        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string dataKey);
    }

    public static class IGDEDataExtensions
    {
        public static string SchemaName<T>(this T data) where T : IGDEData
        {
            string name = data != null ? data.GetType().Name : typeof(T).Name;
            if (name.StartsWith("GDE")) name = name.Substring(3);
            if (name.EndsWith("Data")) name = name.Substring(0, name.Length - 4);
            return name;
        }
    }

    public static class GDEDictionaryExtensions
    {
        static bool TryGet<T>(Dictionary<string, object> dict, string key, out T value, Func<object, T> convert)
        {
            value = default(T);
            object raw;
            if (dict == null || key == null || !dict.TryGetValue(key, out raw)) return false;
            try { value = convert(raw); return true; }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException) { return false; }
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value) { return TryGet(dict, key, out value, v => Convert.ToInt32(v)); }
        public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value) { return TryGet(dict, key, out value, v => Convert.ToSingle(v)); }
        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value) { return TryGet(dict, key, out value, v => Convert.ToBoolean(v)); }
        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value) { return TryGet(dict, key, out value, v => v == null ? null : Convert.ToString(v)); }
        public static bool TryGetVector2(this Dictionary<string, object> dict, string key, out Vector2 value) { return TryGet(dict, key, out value, GDEValues.ToVector2); }
        public static bool TryGetStringList(this Dictionary<string, object> dict, string key, out List<string> value) { return TryGet(dict, key, out value, v => GDEValues.ToList(v, Convert.ToString)); }
        public static bool TryGetBoolList(this Dictionary<string, object> dict, string key, out List<bool> value) { return TryGet(dict, key, out value, v => GDEValues.ToList(v, Convert.ToBoolean)); }

        // Copies the other dictionaries' entries into dict (replacing existing keys when overwriteExisting).
        public static void Merge(this Dictionary<string, object> dict, bool overwriteExisting, params Dictionary<string, object>[] others)
        {
            foreach (var other in others)
                if (other != null)
                    foreach (var pair in other)
                        if (overwriteExisting || !dict.ContainsKey(pair.Key)) dict[pair.Key] = pair.Value;
        }
    }

    public static class GDEValueExtensions
    {
        public static Dictionary<string, object> ToGDEDict(this int value, string key) { return new Dictionary<string, object> { { key, value } }; }
        public static Dictionary<string, object> ToGDEDict(this float value, string key) { return new Dictionary<string, object> { { key, value } }; }
        public static Dictionary<string, object> ToGDEDict(this bool value, string key) { return new Dictionary<string, object> { { key, value } }; }
        public static Dictionary<string, object> ToGDEDict(this string value, string key) { return new Dictionary<string, object> { { key, value } }; }
        public static Dictionary<string, object> ToGDEDict(this Vector2 value, string key) { return new Dictionary<string, object> { { key, GDEValues.FromVector2(value) } }; }
        public static Dictionary<string, object> ToGDEDict<T>(this List<T> value, string key) { return new Dictionary<string, object> { { key, value } }; }
    }
}
