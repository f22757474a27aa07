// Stand-in for Game Data Editor's runtime manager (GameDataEditor.GDEDataManager): Init reads the GDE JSON data
// file (a TextAsset through Resources; top-level items keyed by item name, each holding its field values and
// "_gdeSchema"); the typed Get*/Set* calls read and write changed values (ModifiedData), each changed value is
// kept in PlayerPrefs under "itemKey_field" (as JSON, with an index of saved names), and Init loads them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        const string IndexPref = "GDE_SavedFields";

        static Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
        static readonly Dictionary<string, List<string>> dataKeysBySchema = new Dictionary<string, List<string>>();
        static Dictionary<string, Dictionary<string, object>> modifiedData = new Dictionary<string, Dictionary<string, object>>();
        static readonly HashSet<string> savedNames = new HashSet<string>();     // "itemKey\nfield" of values in PlayerPrefs
        static bool hooked;

        public static Dictionary<string, object> DataDictionary { get { return dataDictionary; } }
        public static Dictionary<string, Dictionary<string, object>> ModifiedData { get { return modifiedData; } }
        // The file older GDE versions kept changed values in (this one keeps them in PlayerPrefs).
        public static string modifiedDataPath { get { return Path.Combine(Application.persistentDataPath, "gde_modified_data.json"); } }

        public static bool Init(string dataFilePath, bool encrypted = false)
        {
            if (!hooked) { hooked = true; Engine.Resetting += Clear; }
            // An encrypted data file is refused here with an error and a false result, whereas
            // Game Data Editor's own manager can load data files it has encrypted.
            if (encrypted) { Debug.LogError("GDEDataManager: encrypted data is not read"); return false; }
            var asset = Resources.Load<TextAsset>(dataFilePath);
            if (asset == null) { Debug.LogError("GDEDataManager: no data file " + dataFilePath); return false; }
            var data = MiniJson.Deserialize(asset.text) as Dictionary<string, object>;
            if (data == null) { Debug.LogError("GDEDataManager: data file is not a JSON object: " + dataFilePath); return false; }
            Clear();
            dataDictionary = data;
            foreach (var pair in data)
            {
                var item = pair.Value as Dictionary<string, object>;
                object schema;
                if (item != null && item.TryGetValue("_gdeSchema", out schema) && schema is string) RegisterItem((string)schema, pair.Key);
            }
            LoadSaved();
            return true;
        }

        static void Clear()
        {
            dataDictionary = new Dictionary<string, object>();
            dataKeysBySchema.Clear();
            modifiedData.Clear();
            savedNames.Clear();
        }

        public static bool Get(string key, out Dictionary<string, object> data)
        {
            object item;
            data = dataDictionary.TryGetValue(key ?? "", out item) ? item as Dictionary<string, object> : null;
            return data != null;
        }

        public static void RegisterItem(string schema, string key)
        {
            List<string> keys;
            if (!dataKeysBySchema.TryGetValue(schema, out keys)) dataKeysBySchema[schema] = keys = new List<string>();
            if (!keys.Contains(key)) keys.Add(key);
        }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
        {
            List<string> keys;
            dataKeys = dataKeysBySchema.TryGetValue(schema, out keys) ? new List<string>(keys) : null;
            return dataKeys != null;
        }

        public static bool GetAllDataBySchema(string schema, out Dictionary<string, object> data)
        {
            data = new Dictionary<string, object>();
            List<string> keys;
            if (!dataKeysBySchema.TryGetValue(schema, out keys)) return false;
            foreach (var k in keys) { Dictionary<string, object> item; if (Get(k, out item)) data[k] = item; }
            return true;
        }

        // Changed values
        static bool TryGetModified(string key, string field, out object value)
        {
            Dictionary<string, object> fields;
            value = null;
            return key != null && modifiedData.TryGetValue(key, out fields) && fields != null && fields.TryGetValue(field, out value);
        }

        static void SetModified(string key, string field, object value)
        {
            Dictionary<string, object> fields;
            if (!modifiedData.TryGetValue(key, out fields) || fields == null) modifiedData[key] = fields = new Dictionary<string, object>();
            fields[field] = value;
            Persist(key, field, value);
        }

        public static int GetInt(string key, string field, int defaultVal) { object v; return TryGetModified(key, field, out v) ? Convert.ToInt32(v) : defaultVal; }
        public static float GetFloat(string key, string field, float defaultVal) { object v; return TryGetModified(key, field, out v) ? Convert.ToSingle(v) : defaultVal; }
        public static bool GetBool(string key, string field, bool defaultVal) { object v; return TryGetModified(key, field, out v) ? Convert.ToBoolean(v) : defaultVal; }
        public static string GetString(string key, string field, string defaultVal) { object v; return TryGetModified(key, field, out v) ? (v == null ? null : Convert.ToString(v)) : defaultVal; }
        public static Vector2 GetVector2(string key, string field, Vector2 defaultVal) { object v; return TryGetModified(key, field, out v) ? GDEValues.ToVector2(v) : defaultVal; }
        public static List<string> GetStringList(string key, string field, List<string> defaultVal) { object v; return TryGetModified(key, field, out v) ? GDEValues.ToList(v, Convert.ToString) : defaultVal; }
        public static List<bool> GetBoolList(string key, string field, List<bool> defaultVal) { object v; return TryGetModified(key, field, out v) ? GDEValues.ToList(v, Convert.ToBoolean) : defaultVal; }

        public static void SetInt(string key, string field, int value) { SetModified(key, field, value); }
        public static void SetFloat(string key, string field, float value) { SetModified(key, field, value); }
        public static void SetBool(string key, string field, bool value) { SetModified(key, field, value); }
        public static void SetString(string key, string field, string value) { SetModified(key, field, value); }
        public static void SetVector2(string key, string field, Vector2 value) { SetModified(key, field, GDEValues.FromVector2(value)); }
        public static void SetStringList(string key, string field, List<string> value) { SetModified(key, field, value == null ? null : new List<string>(value)); }
        public static void SetBoolList(string key, string field, List<bool> value) { SetModified(key, field, value == null ? null : new List<bool>(value)); }

        // Drops the changed value, so the data file's value applies again.
        public static void ResetToDefault(string key, string field)
        {
            Dictionary<string, object> fields;
            if (key != null && modifiedData.TryGetValue(key, out fields) && fields != null)
            {
                fields.Remove(field);
                if (fields.Count == 0) modifiedData.Remove(key);
            }
            Unpersist(key, field);
        }

        // Forgets every changed value (memory and PlayerPrefs).
        public static void ClearSaved()
        {
            foreach (var name in new List<string>(savedNames)) { var p = name.Split('\n'); PlayerPrefs.DeleteKey(PrefName(p[0], p[1])); }
            savedNames.Clear();
            PlayerPrefs.DeleteKey(IndexPref);
            modifiedData.Clear();
            PlayerPrefs.Save();
        }

        // Writes every changed value (including ones put into ModifiedData directly) and flushes PlayerPrefs.
        public static void Save()
        {
            foreach (var item in modifiedData)
                if (item.Value != null)
                    foreach (var field in item.Value) Persist(item.Key, field.Key, field.Value, false);
            WriteIndex();
            PlayerPrefs.Save();
        }

        // PlayerPrefs storage: "itemKey_field" = the value as JSON; IndexPref lists the saved names.
        static string PrefName(string key, string field) { return key + "_" + field; }

        static void Persist(string key, string field, object value, bool writeIndex = true)
        {
            PlayerPrefs.SetString(PrefName(key, field), MiniJson.Serialize(value));
            if (savedNames.Add(key + "\n" + field) && writeIndex) WriteIndex();
        }

        static void Unpersist(string key, string field)
        {
            if (key == null) return;
            PlayerPrefs.DeleteKey(PrefName(key, field));
            if (savedNames.Remove(key + "\n" + field)) WriteIndex();
        }

        static void WriteIndex() { PlayerPrefs.SetString(IndexPref, MiniJson.Serialize(new List<string>(savedNames))); }

        static void LoadSaved()
        {
            var names = MiniJson.Deserialize(PlayerPrefs.GetString(IndexPref, "[]")) as List<object>;
            if (names == null) return;
            foreach (var n in names)
            {
                var name = n as string;
                if (name == null) continue;
                var p = name.Split('\n');
                if (p.Length != 2 || !PlayerPrefs.HasKey(PrefName(p[0], p[1]))) continue;
                savedNames.Add(name);
                Dictionary<string, object> fields;
                if (!modifiedData.TryGetValue(p[0], out fields)) modifiedData[p[0]] = fields = new Dictionary<string, object>();
                fields[p[1]] = MiniJson.Deserialize(PlayerPrefs.GetString(PrefName(p[0], p[1])));
            }
        }
    }

    // Conversions between stored values (from the data file, ModifiedData or JSON) and field types.
    static class GDEValues
    {
        internal static Vector2 ToVector2(object v)
        {
            if (v is Vector2) return (Vector2)v;
            var d = v as IDictionary;
            if (d == null) return Vector2.zero;
            return new Vector2(d.Contains("x") ? Convert.ToSingle(d["x"]) : 0f, d.Contains("y") ? Convert.ToSingle(d["y"]) : 0f);
        }

        internal static Dictionary<string, object> FromVector2(Vector2 v) { return new Dictionary<string, object> { { "x", v.x }, { "y", v.y } }; }

        internal static List<T> ToList<T>(object v, Func<object, T> convert)
        {
            if (v == null) return null;
            var list = new List<T>();
            foreach (var i in (IEnumerable)v) list.Add(convert(i));
            return list;
        }
    }
}
