// Stand-in for Voxel Busters Native Plugins (global NPBinding, VoxelBusters.NativePlugins): a sign-in and cloud
// key-value service. No account is signed in unless NPBinding.SignedInAccount (stand-in only) is set; with an
// account the key-value data is kept in memory per account, and Initialise/Synchronise report success on the
// next frame (failure when signed out) through the CloudServices events.
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NPBinding : MonoBehaviour
{
    static NPBinding instance;
    static readonly CloudServices cloud = new CloudServices();
    static readonly GameServices game = new GameServices();
    readonly List<System.Action> pending = new List<System.Action>();

    static NPBinding() { Engine.Resetting += () => { SignedInAccount = null; cloud.ResetState(); }; }

    // Stand-in only: the account signed in on this device (null = none).
    public static string SignedInAccount { get; set; }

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

    public class LocalUser
    {
        public bool IsAuthenticated { get { return NPBinding.SignedInAccount != null; } }
        public string Identifier { get { return NPBinding.SignedInAccount; } }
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

        static readonly Dictionary<string, Dictionary<string, object>> stores = new Dictionary<string, Dictionary<string, object>>();
        bool initialised;

        static CloudServices()
        {
            Engine.Resetting += () =>
            {
                KeyValueStoreDidInitialiseEvent = null; KeyValueStoreDidSynchroniseEvent = null;
                KeyValueStoreDidChangeExternallyEvent = null; stores.Clear();
            };
        }

        // The signed-in account's store (an empty throwaway one when signed out).
        Dictionary<string, object> Store
        {
            get
            {
                var account = NPBinding.SignedInAccount;
                if (account == null) return new Dictionary<string, object>();
                Dictionary<string, object> s;
                if (!stores.TryGetValue(account, out s)) stores[account] = s = new Dictionary<string, object>();
                return s;
            }
        }

        public bool IsInitialised() { return initialised && NPBinding.SignedInAccount != null; }
        internal void ResetState() { initialised = false; }

        public void Initialise()
        {
            NPBinding.Later(() =>
            {
                initialised = NPBinding.SignedInAccount != null;
                if (KeyValueStoreDidInitialiseEvent != null) KeyValueStoreDidInitialiseEvent(initialised);
            });
        }

        public void Synchronise()
        {
            NPBinding.Later(() =>
            {
                bool ok = IsInitialised();
                if (KeyValueStoreDidSynchroniseEvent != null) KeyValueStoreDidSynchroniseEvent(ok);
            });
        }

        public string GetString(string _key) { object v; return Store.TryGetValue(_key, out v) ? v as string : null; }
        public long GetLong(string _key) { object v; return Store.TryGetValue(_key, out v) && v is long ? (long)v : 0L; }
        public double GetDouble(string _key) { object v; return Store.TryGetValue(_key, out v) && v is double ? (double)v : 0.0; }
        public void SetString(string _key, string _value) { Store[_key] = _value; }
        public void SetLong(string _key, long _value) { Store[_key] = _value; }
        public void SetDouble(string _key, double _value) { Store[_key] = _value; }
        public void RemoveKey(string _key) { Store.Remove(_key); }

        // Stand-in only: another device (or the store) changed these keys of the signed-in account's data to the
        // given values; the service reports it as the native side does.
        public void ChangeExternally(eCloudDataStoreValueChangeReason reason, params KeyValuePair<string, string>[] changes)
        {
            foreach (var c in changes) Store[c.Key] = c.Value;
            var keys = new string[changes.Length];
            for (int i = 0; i < changes.Length; i++) keys[i] = changes[i].Key;
            if (KeyValueStoreDidChangeExternallyEvent != null) KeyValueStoreDidChangeExternallyEvent(reason, keys);
        }
    }
}
