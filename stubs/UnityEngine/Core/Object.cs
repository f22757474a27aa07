// Stand-in for UnityEngine.Object: names, instance ids, Unity's "destroyed equals null" rule, Instantiate (deep copy), Destroy, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;       // really gone (after the end of the frame or DestroyImmediate)
        internal bool destroyPending;  // Destroy called, removed at the end of the frame
        string objName;

        /// A blank instance of an asset type (Sprite, AudioClip, ...) as the placeholder for missing art.
        internal static Object CreateBlank(Type type)
        {
            Object o;
            try { o = (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { o = (Object)RuntimeHelpers.GetUninitializedObject(type); o.instanceId = ++nextId; }
            return o;
        }
        internal Object Clone() { var o = (Object)MemberwiseClone(); o.instanceId = ++nextId; o.destroyPending = false; return o; }

        public virtual string name { get { return objName ?? ""; } set { objName = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object || other == null ? this == (Object)other : false; }
        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Copy.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Copy.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Copy.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy.Instantiate(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Copy.Instantiate(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Copy.Instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Copy.Instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Copy.Instantiate(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Copy.Instantiate(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Copy.Instantiate(original, parent, true, position, rotation); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored and the object is always destroyed; Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return Engine.FindAll(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type).ToArray(); }
    }

    /// Instantiate: a GameObject (or a component's GameObject) is cloned with its hierarchy; other objects are copied field by field.
    static class Copy
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                var o = original.Clone();
                o.name = original.name + "(Clone)";
                CopyFields(original, o, new Dictionary<Object, Object>(), true);
                if (o is ScriptableObject) { Engine.Send(o, "Awake"); Engine.Send(o, "OnEnable"); }
                return o;
            }
            var map = new Dictionary<Object, Object>();
            bool wasAsset = Engine.creatingAsset;
            Engine.creatingAsset = false;
            Engine.BeginBatch();
            try
            {
                var root = CloneTree(srcGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, false);
                root.name = srcGo.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldStays && position == null);
                if (position != null) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
                return map[original];
            }
            finally { Engine.EndBatch(); Engine.creatingAsset = wasAsset; }
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            g.SetActive(src.activeSelf);
            g.tag = src.tag; g.layer = src.layer; g.placeholderDepth = src.placeholderDepth;
            g.transform.CopyFrom(src.transform);
            map[src] = g; map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = Engine.NewComponent(c.GetType(), g);
                if (copy == null) continue;
                var b = c as Behaviour;
                if (b != null) ((Behaviour)copy).SetEnabledQuiet(b.enabled);
                map[c] = copy;
            }
            foreach (var child in src.transform.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        /// Copies the serialized fields (all fields for the stand-ins' own types): references into the copied hierarchy go to the copies, lists and arrays are new, UnityEvents are fresh.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
        {
            var stubs = typeof(Object).Assembly;
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && t.Assembly != stubs) continue;
                    // Public fields are copied whatever their type, so a Dictionary, an
                    // interface-typed field or another type Unity does not serialize is carried
                    // over as the same reference; in Unity such a field keeps whatever its
                    // initializer gives the copy.
                    if (!all && t.Assembly != stubs && (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy; Unity's serializer gives a null serialized
            // array, list or serializable-class field a new empty instance instead.
            if (v == null) return null;
            var o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var unityEvent = v as UnityEventBase;
            if (unityEvent != null)
            {
                var e = (UnityEventBase)Activator.CreateInstance(v.GetType(), true);
                foreach (var d in unityEvent.persistent) e.persistent.Add(Delegate.CreateDelegate(d.GetType(), CopyValue(d.Target, map), d.Method));
                return e;
            }
            var arr = v as Array;
            if (arr != null)
            {
                var copy = (Array)arr.Clone();
                var element = arr.GetType().GetElementType();
                if (!element.IsValueType) for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                else if (element.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => typeof(Object).IsAssignableFrom(f.FieldType)))   // structs holding references
                    for (int i = 0; i < copy.Length; i++) { var item = copy.GetValue(i); CopyFields(item, item, map, true); copy.SetValue(item, i); }
                return copy;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var e in (System.Collections.IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            // Any other value is returned as it is, so original and copy share one instance of a
            // serializable class, and object references inside a struct or class held outside an
            // array still point at the originals; Unity serializes such values inline, so the copy
            // gets its own instance with its references remapped.
            return v;
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
