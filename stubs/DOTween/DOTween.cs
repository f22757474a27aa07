// Stand-in for DOTween's static entry points (DG.Tweening.DOTween) and its hidden per-frame updater: every active
// top-level tween is advanced once per frame, by Time.deltaTime or (SetUpdate(true)) Time.unscaledDeltaTime.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // The hidden "[DOTween]" object's component (created lazily, DontDestroyOnLoad).
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;
        public static bool useSafeMode = true;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;

        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;
        static bool hooked;

        /// <summary>
        /// This stub ignores recycleAllByDefault and returns nothing, while DOTween's Init sets
        /// whether new tweens are recycled and returns a settings object.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            EnsureComponent();
        }

        static void EnsureComponent()
        {
            if (!hooked) { hooked = true; Engine.Resetting += () => { tweens.Clear(); component = null; }; }
            if (component != null) return;
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            component = go.AddComponent<DOTweenComponent>();
        }

        internal static void Add(Tween t) { EnsureComponent(); tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }

        // Safe mode, as DOTween's: a tween whose target was destroyed, or whose update throws, is killed.
        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                if (t.target is UnityEngine.Object && (UnityEngine.Object)t.target == null) { t.Kill(false); continue; }
                try { t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e)
                {
                    if (!useSafeMode) throw;
                    if (logBehaviour != LogBehaviour.ErrorsOnly) Debug.LogWarning("DOTween safe mode: tween killed: " + e.Message);
                    t.Kill(false);
                }
            }
        }

        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>
        /// Only the Vector2 and Color overloads exist in this stub, while DOTween's To also takes
        /// float, int, Vector3 and other value types.
        /// </summary>
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return Tweening.To(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b); }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return Tweening.To(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b); }

        // Kills the tweens whose target or id is the given object; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && t.parent == null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) { t.Kill(complete); n++; }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (t.active && t.parent == null) { t.Kill(complete); n++; }
            return n;
        }
    }

    static class Tweening
    {
        // A tweener from the getter's value (read when it starts) to endValue (start + endValue if relative).
        internal static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            T start = default(T), end = endValue;
            Tweener tw = null;
            tw = new Tweener(duration, () => { start = getter(); end = tw.isRelative ? add(start, endValue) : endValue; }, f => setter(f == 1f ? end : lerp(start, end, f)));
            return tw;
        }
    }
}
