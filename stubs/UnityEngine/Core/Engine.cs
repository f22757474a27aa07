// Stand-in for the Unity player loop and object lifecycle (stand-in only API: Tick/RunFrames/RunSeconds/Reset/ResourcesRoot/DataPath).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Func<bool>> frameSteps = new List<Func<bool>>();   // async work stepped at the start of each frame until it returns true
        static readonly List<Action> endOfFrame = new List<Action>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> batchCreated = new List<Component>(), batchPending = new List<Component>();
        static int batchDepth;
        internal static bool creatingAsset, inTick, inEndOfFrame;
        internal static int phase;   // counts loop phases; a coroutine waits for a later phase than the one it yielded in
        const int MaxPlaceholderDepth = 2;

        class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        public static event Action Resetting;
        static string resourcesRoot, dataPath;
        public static string ResourcesRoot
        {
            get { return resourcesRoot ?? Environment.GetEnvironmentVariable("WELRAVIA_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesRoot = value; }
        }
        public static string DataPath
        {
            get { return dataPath ?? Environment.GetEnvironmentVariable("WELRAVIA_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".welravia"); }
            set { dataPath = value; }
        }

        // ---------------- the loop ----------------
        public static void RunFrames(int n, float dt = 1f / 30) { for (int i = 0; i < n; i++) Tick(dt); }
        public static void RunSeconds(float seconds, float dt = 1f / 30) { for (float t = 0; t < seconds - 1e-5f; t += dt) Tick(dt); }

        public static void Tick(float dt)
        {
            inTick = true;
            try
            {
                Time.Advance(dt);
                foreach (var step in frameSteps.ToArray()) if (step()) frameSteps.Remove(step);
                Time.fixedAccumulator += Math.Min(Time.deltaTime, Time.maximumDeltaTime);   // Unity caps the fixed-step catch-up per frame
                while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
                {
                    Time.fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Time.fixedTime += Time.fixedDeltaTime;
                    phase++; Broadcast("FixedUpdate");
                    // Fixed-phase coroutines resume before Physics2D.Step here, while in Unity
                    // WaitForFixedUpdate resumes after the physics update and its trigger and
                    // collision messages.
                    phase++; Coroutine.RunPhase(Coroutine.Wait.Fixed);
                    Physics2D.Step();
                    Time.inFixedStep = false;
                }
                // Start runs only after the fixed steps, and FixedUpdate reaches only started
                // components, so a component misses the fixed steps of the frame in which its
                // Start first runs; Unity calls Start before the first FixedUpdate.
                phase++; RunStarts();
                phase++; Broadcast("Update");
                phase++; Coroutine.RunPhase(Coroutine.Wait.Frame);
                RunInvokes();
                foreach (var d in delayedDestroys.ToArray())
                    if (Time.time >= d.Value) { delayedDestroys.Remove(d); Destroy(d.Key, 0f); }
                phase++; Broadcast("LateUpdate");
                phase++; inEndOfFrame = true; Coroutine.RunPhase(Coroutine.Wait.EndOfFrame); inEndOfFrame = false;
                FlushDestroyed();
                while (endOfFrame.Count > 0) { var a = endOfFrame[0]; endOfFrame.RemoveAt(0); a(); FlushDestroyed(); }
                Input.EndFrame();
                PlayerPrefs.SaveIfChanged();
            }
            finally { inTick = false; inEndOfFrame = false; Time.inFixedStep = false; }
        }

        /// Destroys every object and clears the engine's static state (scene table and prefab builders stay).
        public static void Reset()
        {
            var r = Resetting; if (r != null) r();
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyGameObject(g);
            objects.Clear(); destroyQueue.Clear(); delayedDestroys.Clear(); frameSteps.Clear(); endOfFrame.Clear();
            invokes.Clear(); coroutines.Clear(); batchCreated.Clear(); batchPending.Clear(); batchDepth = 0;
            creatingAsset = false; phase = 0;
            Time.ResetState(); SceneManager.ResetState(); Resources.ResetState(); PlayerPrefs.ResetState();
            Input.ResetState(); Physics2D.ResetState(); Application.ResetState();
        }

        /// Sends OnApplicationPause(paused) to every active behaviour, as the player does when the app goes to the background.
        public static void SetApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused, false); }

        internal static void AddFrameStep(Func<bool> step) { frameSteps.Add(step); }
        internal static void AtEndOfFrame(Action a) { if (inTick) endOfFrame.Add(a); else a(); }

        // ---------------- objects ----------------
        internal static void Register(GameObject g)
        {
            if (creatingAsset) { g.isAsset = true; return; }
            objects.Add(g);
            g.sceneHandle = SceneManager.TargetSceneHandle;
        }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed); }
        internal static Scene SceneOf(GameObject g) { return g.isAsset ? default(Scene) : SceneManager.SceneByHandle(g.transform.root.gameObject.sceneHandle); }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (g == null || g.isAsset) return;
            g.transform.root.gameObject.sceneHandle = SceneManager.DontDestroyHandle;
        }

        // ---------------- lifecycle ----------------
        internal static Component NewComponent(Type type, GameObject g)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            c.go = g;
            g.components.Add(c);
            if (batchDepth > 0) { batchCreated.Add(c); batchPending.Add(c); }
            else if (!g.isAsset && g.activeInHierarchy) Awaken(c);
            return c;
        }

        internal static void BeginBatch() { batchDepth++; }
        internal static void EndBatch()
        {
            if (batchDepth > 1) { batchDepth--; return; }
            for (int i = 0; i < batchCreated.Count; i++) FillPlaceholders(batchCreated[i]);
            batchDepth = 0;
            var pending = batchPending.ToList();
            batchCreated.Clear(); batchPending.Clear();
            foreach (var c in pending)
                if (!c.destroyed && c.go != null && !c.go.isAsset && c.go.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            var b = c as Behaviour;
            if (b != null && !c.destroyed && b.enabled && !c.enabledCalled && c.go.activeInHierarchy) { c.enabledCalled = true; Send(c, "OnEnable"); }
        }

        static IEnumerable<GameObject> ChangedSubtree(GameObject g)
        {
            yield return g;
            foreach (Transform t in g.transform.children.ToArray())
                if (t.gameObject.activeSelf) foreach (var x in ChangedSubtree(t.gameObject)) yield return x;
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.isAsset) return;
            foreach (var x in ChangedSubtree(g).ToList())
                foreach (var c in x.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (nowActive)
                    {
                        if (batchDepth > 0) { if (!batchPending.Contains(c)) batchPending.Add(c); }
                        else Awaken(c);
                    }
                    else
                    {
                        if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
                        var mb = c as MonoBehaviour;
                        if (mb != null) Coroutine.Stop(mb, co => true);
                    }
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || b.go.isAsset || !b.awoken || b.destroyed) return;
            if (b.enabled && !b.enabledCalled && b.go.activeInHierarchy) { b.enabledCalled = true; Send(b, "OnEnable"); }
            else if (!b.enabled && b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
        }

        static void RunStarts()
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (c.started || !c.awoken || c.destroyed) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.enabledCalled) continue;
                    c.started = true;
                    var m = FindMethod(c.GetType(), "Start", 0);
                    if (m == null) continue;
                    var result = Call(m, c, null);
                    var routine = result as IEnumerator;
                    if (routine != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(routine);
                }
            }
        }

        static void Broadcast(string message) { Broadcast(message, null, true); }
        static void Broadcast(string message, object arg, bool startedOnly)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || g.destroyPending || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed || c.destroyPending || (startedOnly && !c.started)) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.enabled) continue;
                    var m = FindMethod(c.GetType(), message, arg == null ? 0 : 1);
                    if (m != null) Call(m, c, arg);
                }
            }
        }

        // ---------------- messages ----------------
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// The most derived instance method of that name (any access) taking argc (or, for argc 1, no) parameters.
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.ContainsGenericParameters)
                    {
                        int n = m.GetParameters().Length;
                        if (n == argc) { found = m; break; }
                        if (argc == 1 && n == 0 && found == null) found = m;
                    }
            methodCache[key] = found;
            return found;
        }

        static object Call(MethodInfo m, object target, object arg)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static bool Send(Object target, string message, object arg = null)
        {
            var m = FindMethod(target.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return false;
            Call(m, target, arg);
            return true;
        }

        internal static bool SendToObject(GameObject g, string message, object arg)
        {
            bool any = false;
            foreach (var c in g.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                var m = FindMethod(c.GetType(), message, 1) ?? FindMethod(c.GetType(), message, 0);
                if (m != null) { any = true; Call(m, c, arg); }
            }
            return any;
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + Math.Max(0f, time), rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method)); }
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.due || !invokes.Contains(inv)) continue;
                if (inv.rate > 0f) inv.due += inv.rate; else invokes.Remove(inv);
                var m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(m, inv.owner, null);
            }
        }

        // ---------------- destroy ----------------
        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (t > 0f) { delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); return; }
            if (obj.destroyPending) return;
            obj.destroyPending = true;
            destroyQueue.Add(obj);
        }

        static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0]; destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            var g = obj as GameObject;
            var c = obj as Component;
            if (g != null) DestroyGameObject(g);
            else if (c is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (c != null) DestroyComponent(c);
            else
            {
                if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            c.go.components.Remove(c);
            var mb = c as MonoBehaviour;
            if (mb != null) { Coroutine.Stop(mb, co => true); CancelInvoke(mb, null); }
        }

        static void DestroyGameObject(GameObject g)
        {
            if (g.activeInHierarchy && !g.isAsset) ActivationChanged(g, false);
            var all = new List<GameObject>();
            Collect(g, all);
            foreach (var x in all)
            {
                foreach (var c in x.components.ToArray())
                {
                    if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                    c.destroyed = true;
                    var mb = c as MonoBehaviour;
                    if (mb != null) { Coroutine.Stop(mb, co => true); CancelInvoke(mb, null); }
                }
                x.destroyed = true;
            }
            var p = g.transform.parent;
            if (p != null) p.children.Remove(g.transform);
            var dead = new HashSet<GameObject>(all);
            objects.RemoveAll(dead.Contains);
        }
        static void Collect(GameObject g, List<GameObject> into) { into.Add(g); foreach (var t in g.transform.children) Collect(t.gameObject, into); }

        // ---------------- deserializing: placeholders ----------------
        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (serializedFields.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            return serializedFields[type] = list.ToArray();
        }

        static bool Placeable(Type t)
        {
            if (t == typeof(GameObject)) return true;
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        static void FillPlaceholders(Component c)
        {
            if (c.destroyed || c.go == null || c is Transform) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                try
                {
                    if (f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    object v;
                    if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                    {
                        // Unity's deserializer leaves an unassigned GameObject or Component field
                        // null, but this stub builds a child GameObject named after the field,
                        // nested at most two placeholder levels deep, and stores that object, its
                        // transform or a new component of the field's type.
                        if (c.go.placeholderDepth >= MaxPlaceholderDepth || !Placeable(ft)) continue;
                        bool wasAsset = creatingAsset;
                        creatingAsset = c.go.isAsset;
                        var child = new GameObject(f.Name);
                        creatingAsset = wasAsset;
                        child.placeholderDepth = c.go.placeholderDepth + 1;
                        child.transform.SetParent(c.go.transform, false);
                        v = ft == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(ft) ? (object)child.transform : child.AddComponent(ft);
                    }
                    else v = PlainValue(ft, 0);
                    if (v != null) f.SetValue(c, v);
                }
                catch (Exception e) { Debug.LogWarning("placeholder for " + c.GetType().Name + "." + f.Name + ": " + e.Message); }
            }
        }

        /// What Unity's deserializer puts in a null serialized field of a plain type: "", empty arrays/lists, new [Serializable] objects.
        static object PlainValue(Type ft, int level)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            // A [Serializable] class nested below the fifth level stays null here, while Unity's
            // serializer follows nesting ten levels deep.
            if (level > 4 || !ft.IsClass || ft.IsAbstract || typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft)
                || !ft.IsDefined(typeof(SerializableAttribute), false) || (ft.Namespace ?? "").StartsWith("System") || ft.ContainsGenericParameters
                || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var o = Activator.CreateInstance(ft, true);
            foreach (var f in SerializedFields(ft))
                if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    var v = PlainValue(f.FieldType, level + 1);
                    if (v != null) f.SetValue(o, v);
                }
            return o;
        }
    }
}
