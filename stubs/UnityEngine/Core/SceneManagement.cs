// Stand-in for UnityEngine.SceneManagement: scenes named by the host (RegisterScene) are built by code; Single loads destroy the previous scenes' objects except DontDestroyOnLoad ones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int h;
        internal Scene(int handle) { h = handle; }
        SceneManager.SceneData Data { get { return SceneManager.Data(h); } }
        public int handle { get { return h; } }
        public string name { get { var d = Data; return d == null ? null : d.name; } }
        /// <summary>
        /// The path is always built from the scene's name under Assets/Scenes, whatever the
        /// registered scene is, whereas Unity reports the scene file's real project path.
        /// </summary>
        public string path { get { var d = Data; return d == null ? "" : "Assets/Scenes/" + d.name + ".unity"; } }
        public int buildIndex { get { var d = Data; return d == null ? -1 : d.buildIndex; } }
        public bool isLoaded { get { var d = Data; return d != null && d.loaded; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return Data != null; }
        public GameObject[] GetRootGameObjects()
        {
            var hd = h;
            return Engine.LiveObjects().Where(g => g.transform.parent == null && g.sceneHandle == hd).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).handle == handle; }
        public override int GetHashCode() { return handle; }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        internal class SceneData { public int handle, buildIndex; public string name; public bool loaded; }

        static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static int nextHandle = 1, activeHandle, buildingHandle;
        internal const int DontDestroyHandle = -1;
        static readonly SceneData dontDestroy = new SceneData { handle = DontDestroyHandle, name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// Stand-in only: names a scene (its build index is the order of registration) and the code that creates its root objects.
        public static void RegisterScene(string name, Action build)
        {
            registered.RemoveAll(p => p.Key == name);
            registered.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static SceneData Data(int handle) { return handle == DontDestroyHandle ? dontDestroy : scenes.FirstOrDefault(s => s.handle == handle); }
        internal static Scene SceneByHandle(int handle) { return new Scene(Data(handle) == null ? 0 : handle); }
        internal static int TargetSceneHandle { get { if (buildingHandle != 0) return buildingHandle; EnsureActive(); return activeHandle; } }
        static void EnsureActive()
        {
            if (activeHandle != 0 && Data(activeHandle) != null) return;
            var s = new SceneData { handle = nextHandle++, name = "Untitled", buildIndex = -1, loaded = true };
            scenes.Add(s); activeHandle = s.handle;
        }

        public static int sceneCount { get { return scenes.Count(s => s.loaded); } }
        public static int sceneCountInBuildSettings { get { return registered.Count; } }
        public static Scene GetActiveScene() { EnsureActive(); return new Scene(activeHandle); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene(); activeHandle = scene.handle;
            var h = activeSceneChanged; if (h != null) h(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) { return new Scene(scenes.Where(s => s.loaded).ElementAt(index).handle); }
        public static Scene GetSceneByName(string name) { var d = scenes.FirstOrDefault(s => s.loaded && s.name == name); return new Scene(d == null ? 0 : d.handle); }
        public static Scene GetSceneByBuildIndex(int index) { var d = scenes.FirstOrDefault(s => s.loaded && s.buildIndex == index); return new Scene(d == null ? 0 : d.handle); }

        static string NameOf(int buildIndex) { return buildIndex >= 0 && buildIndex < registered.Count ? registered[buildIndex].Key : null; }
        static bool Known(string name)
        {
            if (registered.Any(p => p.Key == name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex) ?? sceneBuildIndex.ToString(), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex) ?? sceneBuildIndex.ToString(), mode); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// Loads at the end of the current frame (at once when called outside the player loop).
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            Engine.AtEndOfFrame(() => Load(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex) ?? sceneBuildIndex.ToString(), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex) ?? sceneBuildIndex.ToString(), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// Progress goes to 0.9 over the next frame; the scene is made on the frame after (once allowSceneActivation is true).
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            var op = new AsyncOperation();
            Engine.AddFrameStep(() =>
            {
                if (op.prog < 0.9f) { op.prog = 0.9f; return false; }
                if (!op.allowSceneActivation) return false;
                Load(sceneName, mode);
                op.Complete();
                return true;
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
        /// <summary>
        /// This also unloads the last loaded scene, which Unity does not allow. After that, the
        /// next call that needs an active scene makes an empty "Untitled" one.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            var h = scene.handle;
            Engine.AddFrameStep(() => { Unload(Data(h)); op.Complete(); return true; });
            return op;
        }

        static void Unload(SceneData s)
        {
            if (s == null || !s.loaded) return;
            foreach (var g in new Scene(s.handle).GetRootGameObjects()) Engine.DestroyNow(g);
            s.loaded = false;
            scenes.Remove(s);
            if (activeHandle == s.handle) activeHandle = scenes.Where(x => x.loaded).Select(x => x.handle).FirstOrDefault();
            var h = sceneUnloaded; if (h != null) h(new Scene(s.handle));
        }

        static void Load(string name, LoadSceneMode mode)
        {
            var entry = registered.First(p => p.Key == name);
            if (mode == LoadSceneMode.Single) foreach (var old in scenes.ToList()) Unload(old);
            var s = new SceneData { handle = nextHandle++, name = name, buildIndex = registered.IndexOf(entry) };
            scenes.Add(s);
            // The active scene changes here without raising activeSceneChanged, whereas Unity
            // raises it when a Single load replaces the active scene.
            if (mode == LoadSceneMode.Single || activeHandle == 0) activeHandle = s.handle;
            int outer = buildingHandle;
            buildingHandle = s.handle;
            Engine.BeginBatch();
            try { if (entry.Value != null) entry.Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { buildingHandle = outer; s.loaded = true; Engine.EndBatch(); }
            if (mode == LoadSceneMode.Single) Time.levelLoadTime = Time.time;
            var h = sceneLoaded; if (h != null) h(new Scene(s.handle), mode);
        }

        internal static void ResetState() { scenes.Clear(); activeHandle = 0; buildingHandle = 0; }
    }
}
