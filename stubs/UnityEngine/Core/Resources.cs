// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and ResourceRequest: text/data from real files under Engine.ResourcesRoot; missing art and prefabs answer blank placeholders named by the path (LoadAll answers those of the sub-assets the host names, e.g. a sheet's sprites).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
        public byte[] bytes { get { return data; } }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(string className)
        {
            var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(x => x.Name == className && typeof(ScriptableObject).IsAssignableFrom(x))).FirstOrDefault(x => x != null);
            return t == null ? null : CreateInstance(t);
        }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly List<KeyValuePair<Type, Func<string, Object>>> loaders = new List<KeyValuePair<Type, Func<string, Object>>>();
        static readonly Dictionary<string, Type> subAssets = new Dictionary<string, Type>();

        /// Stand-in only: how the prefab at this Resources path is built (its components and children are added to the given template).
        public static void RegisterPrefab(string path, Action<GameObject> build) { prefabs[path] = build; }
        /// Stand-in only: a package's own loader for assets of type T (e.g. a database read from a data file); returns null when it has none.
        public static void RegisterLoader(Type type, Func<string, Object> load) { loaders.Add(new KeyValuePair<Type, Func<string, Object>>(type, load)); }
        /// Stand-in only: the asset at path + "/" + name (e.g. a sprite of the sprite sheet at path) is a sub-asset of that type, which LoadAll(path) answers as Load does.
        public static void RegisterSubAsset(string path, string name, Type type) { subAssets[path + "/" + name] = type; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            Object found;
            var key = type.FullName + "|" + path;
            if (cache.TryGetValue(key, out found) && found != null) return found;
            found = Make(path, type);
            if (found != null) cache[key] = found;
            return found;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Engine.ResourcesRoot, path ?? "");
            var subs = subAssets.Where(a => a.Key.StartsWith((path ?? "").TrimEnd('/') + "/") && type.IsAssignableFrom(a.Value)).OrderBy(a => a.Key, StringComparer.Ordinal).Select(a => Load(a.Key, a.Value));
            // When the requested type cannot hold a TextAsset (for example Sprite), files in the
            // folder are not read, and only registered sub-assets come back; Unity returns every
            // asset of that type in the folder.
            if (!type.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return subs.ToArray();
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.ChangeExtension(Path.GetRelativePath(Engine.ResourcesRoot, f), null).Replace('\\', '/'), typeof(TextAsset))).Where(o => o != null).Concat(subs).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            Engine.AddFrameStep(() => { req.asset = Load(path, type); req.Complete(); return true; });
            return req;
        }

        /// <summary>
        /// Nothing is freed: the operation only completes on a later frame step and the cache is
        /// kept, whereas Unity unloads assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            Engine.AddFrameStep(() => { op.Complete(); return true; });
            return op;
        }
        /// <summary>
        /// Only the cache entries go, so the next Load of that path builds a new object instead of
        /// reusing this one, while the object passed in stays usable.
        /// </summary>
        public static void UnloadAsset(Object asset) { foreach (var k in cache.Where(p => p.Value == asset).Select(p => p.Key).ToList()) cache.Remove(k); }

        internal static string FindFile(string path)
        {
            var full = Path.Combine(Engine.ResourcesRoot, path);
            var dir = Path.GetDirectoryName(full);
            var file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        static Object Make(string path, Type type)
        {
            foreach (var l in loaders)
                if (type.IsAssignableFrom(l.Key) || l.Key.IsAssignableFrom(type))
                {
                    var o = l.Value(path);
                    if (o != null && type.IsInstanceOfType(o)) return o;
                }
            var name = path.Split('/').Last();
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file), name);
                if (type == typeof(TextAsset)) return null;
            }
            if (type.IsAbstract) return null;
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var g = Prefab(path, name, type == typeof(GameObject) || type == typeof(Object) ? null : type);
                return type == typeof(GameObject) || type == typeof(Object) ? (Object)g : g.GetComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { var so = ScriptableObject.CreateInstance(type); so.name = name; return so; }
            var blank = Object.CreateBlank(type);
            if (blank != null) blank.name = name;
            return blank;
        }

        static GameObject Prefab(string path, string name, Type component)
        {
            bool wasAsset = Engine.creatingAsset;
            Engine.creatingAsset = true;
            Engine.BeginBatch();
            try
            {
                var g = new GameObject(name);
                Action<GameObject> build;
                if (prefabs.TryGetValue(path, out build)) build(g);
                if (component != null && g.GetComponent(component) == null) g.AddComponent(component);
                return g;
            }
            finally { Engine.EndBatch(); Engine.creatingAsset = wasAsset; }
        }

        internal static void ResetState() { cache.Clear(); }
    }
}
