// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (DG.Tweening): settings, callbacks,
// sequence building and control of a tween, as the game calls them.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween { t.autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.AddAppend(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.AddJoin(t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.AddTween(atPosition, t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { s.AddPrependInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddCallback(s.duration, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.PlayNow(); return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        /// <summary>
        /// includeDelay is ignored here and the delay is always replayed, since RestartNow always
        /// rewinds with the delay included; in DOTween, passing false restarts the tween without
        /// its delay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true) { t.RestartNow(); }
        public static void Rewind(this Tween t, bool includeDelay = true) { t.RewindNow(includeDelay); }
        public static void Complete(this Tween t) { t.CompleteNow(); }
        public static void Kill(this Tween t, bool complete = false) { t.Kill(complete); }
        public static bool IsActive(this Tween t) { return t.active; }
        public static bool IsPlaying(this Tween t) { return t.active && t.playing && !t.complete; }

        // Yielded from a coroutine: waits until the tween is killed or complete.
        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new WaitForTween(t); }

        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;
            public WaitForTween(Tween tween) { this.tween = tween; }
            public override bool keepWaiting { get { return tween.active && !tween.complete; } }
        }
    }
}
