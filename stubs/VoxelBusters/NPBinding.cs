// Stand-in for Voxel Busters Native Plugins (global NPBinding, VoxelBusters.NativePlugins): a sign-in and cloud
// key-value service. One local player is signed in. The key-value store keeps its keys in a file under the data folder
// (Engine.DataPath/cloud_kvs.json), so what was stored outlives a reset of the game's data and a restart.
// Initialise/Synchronise report on the next frame through the CloudServices events (Synchronise fails before
// Initialise).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NPBinding : MonoBehaviour
{
    static NPBinding instance;
    static readonly CloudServices cloud = new CloudServices();
    static readonly GameServices game = new GameServices();
    readonly List<System.Action> pending = new List<System.Action>();

    static NPBinding() { Engine.Resetting += () => cloud.ResetState(); }

    public static CloudServices CloudServices { get { return cloud; } }
    public static GameServices GameServices { get { return game; } }

    // Runs the action on the next frame (as the native side answers asynchronously).
    internal static void Later(System.Action action)
    {
        if (instance == null)
        {
            var go = new GameObject("NPBinding");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<NPBinding>();
        }
        instance.pending.Add(action);
    }

    void Update()
    {
        var now = pending.ToArray();
        pending.Clear();
        foreach (var a in now) a();
    }
}

namespace VoxelBusters.NativePlugins
{
    public enum eCloudDataStoreValueChangeReason { SERVER, INITIAL_SYNC, QUOTA_VIOLATION, STORE_ACCOUNT_CHANGED }

    // The device's one local player, signed in.
    public class LocalUser
    {
        public bool IsAuthenticated { get { return true; } }
    }

    public class GameServices
    {
        readonly LocalUser localUser = new LocalUser();
        public LocalUser LocalUser { get { return localUser; } }
    }

    public class CloudServices
    {
        public delegate void KeyValueStoreDidInitialise(bool _success);
        public delegate void KeyValueStoreDidSynchronise(bool _success);
        public delegate void KeyValueStoreDidChangeExternally(eCloudDataStoreValueChangeReason _reason, string[] _changedKeys);

        public static event KeyValueStoreDidInitialise KeyValueStoreDidInitialiseEvent;
        public static event KeyValueStoreDidSynchronise KeyValueStoreDidSynchroniseEvent;
        public static event KeyValueStoreDidChangeExternally KeyValueStoreDidChangeExternallyEvent;

        Dictionary<string, string[]> values;   // key -> [kind ("s", "l", "d"), value]
        bool initialised;

        static CloudServices()
        {
            Engine.Resetting += () =>
            {
                KeyValueStoreDidInitialiseEvent = null; KeyValueStoreDidSynchroniseEvent = null;
                KeyValueStoreDidChangeExternallyEvent = null;
            };
        }

        static string FilePath { get { return Path.Combine(Engine.DataPath, "cloud_kvs.json"); } }

        // The stored keys, read from the file on first use.
        Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
                return values;
            }
        }

        void Set(string key, string kind, string value)
        {
            Values[key] = new[] { kind, value };
            Save();
        }

        void Save()
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        string Get(string key, string kind) { string[] v; return Values.TryGetValue(key, out v) && v[0] == kind ? v[1] : null; }

        public bool IsInitialised() { return initialised; }
        internal void ResetState() { initialised = false; values = null; }

        public void Initialise()
        {
            NPBinding.Later(() =>
            {
                initialised = true;
                if (KeyValueStoreDidInitialiseEvent != null) KeyValueStoreDidInitialiseEvent(true);
            });
        }

        public void Synchronise()
        {
            NPBinding.Later(() =>
            {
                if (KeyValueStoreDidSynchroniseEvent != null) KeyValueStoreDidSynchroniseEvent(initialised);
            });
        }

        public string GetString(string _key) { return Get(_key, "s"); }
        public long GetLong(string _key) { var v = Get(_key, "l"); return v == null ? 0L : long.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public double GetDouble(string _key) { var v = Get(_key, "d"); return v == null ? 0.0 : double.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public void SetString(string _key, string _value) { Set(_key, "s", _value); }
        public void SetLong(string _key, long _value) { Set(_key, "l", _value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public void SetDouble(string _key, double _value) { Set(_key, "d", _value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public void RemoveKey(string _key) { if (Values.Remove(_key)) Save(); }

        // Stand-in only: another device (or the store) changed these keys to the given values; the service reports it
        // as the native side does.
        public void ChangeExternally(eCloudDataStoreValueChangeReason reason, params KeyValuePair<string, string>[] changes)
        {
            foreach (var c in changes) Set(c.Key, "s", c.Value);
            var keys = new string[changes.Length];
            for (int i = 0; i < changes.Length; i++) keys[i] = changes[i].Key;
            if (KeyValueStoreDidChangeExternallyEvent != null) KeyValueStoreDidChangeExternallyEvent(reason, keys);
        }
    }
}
