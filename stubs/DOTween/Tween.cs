// Stand-in for DOTween's tweens (DG.Tweening): Tween, Tweener, Sequence, the enums and the tween clock.
// A tween plays from the next frame (after its delay), eases its value from the start value read when it
// starts to the end value, loops (Restart/Yoyo), ends exactly at its end value and fires OnStart, OnUpdate,
// OnStepComplete, OnComplete and OnKill in that order. Tweens are advanced by a hidden "[DOTween]" object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;
        internal float duration, delay, elapsed, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = DOTween.defaultEaseType;
        internal bool autoKill = DOTween.defaultAutoKill, isIndependentUpdate, isRelative;
        internal bool active = true, playing = true, started, complete;
        internal Sequence parent;
        public TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal Tween() { DOTween.Add(this); }

        // Length inside a parent sequence (delay plus every loop; an endless loop counts once).
        internal float FullDuration { get { return delay + duration * (loops < 0 ? 1 : loops); } }

        // Reads the start values (on the first frame it runs).
        internal virtual void Startup() { }
        // Applies the state at time t (0..duration) of the current loop.
        internal abstract void ApplyAt(float t, bool forward);
        internal virtual void RewindInner() { }

        // Advances by dt seconds (scaled by timeScale).
        internal void Advance(float dt)
        {
            if (!active || !playing || complete) return;
            dt *= timeScale;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
                if (!active) return;
            }
            elapsed += dt;
            while (true)
            {
                if (elapsed < duration)
                {
                    Apply(elapsed);
                    if (onUpdate != null) onUpdate();
                    return;
                }
                // a loop ends
                Apply(duration);
                completedLoops++;
                bool last = loops >= 0 && completedLoops >= loops;
                if (onUpdate != null) onUpdate();
                if (!active) return;
                if (onStepComplete != null) onStepComplete();
                if (!active) return;
                if (last) { Finish(); return; }
                elapsed -= duration;
                if (duration <= 0) elapsed = 0;
                if (loopType != LoopType.Yoyo) RewindInner();
                if (duration <= 0) return;
            }
        }

        void Apply(float loopTime)
        {
            bool backward = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            ApplyAt(backward ? duration - loopTime : loopTime, !backward);
        }

        void Finish()
        {
            complete = true;
            if (onComplete != null) onComplete();
            if (autoKill && active && parent == null) Kill(false);
        }

        internal void PlayNow() { if (active) playing = true; }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) CompleteNow();
            if (!active) return;
            active = false;
            playing = false;
            DOTween.Remove(this);
            OnKilled();
            if (onKill != null) onKill();
        }

        internal virtual void OnKilled() { }

        // Puts a started nested tween back to local time t (going backwards through a sequence).
        internal void GotoBack(float t)
        {
            if (!started) return;
            float inner = Math.Max(0f, t - delay);
            int loopCount = loops < 0 ? 1 : loops;
            complete = false;
            if (inner >= duration * loopCount) { completedLoops = loopCount - 1; Apply(duration); return; }
            int loop = duration > 0 ? (int)(inner / duration) : 0;
            completedLoops = loop;
            Apply(inner - loop * duration);
        }

        internal void CompleteNow()
        {
            if (!active || complete || loops < 0) return;
            if (!started) { started = true; Startup(); if (onStart != null) onStart(); }
            delayElapsed = delay;
            playing = true;
            completedLoops = loops - 1;
            elapsed = duration;
            Advance(0f);
        }

        internal void RewindNow(bool includeDelay)
        {
            if (!active) return;
            playing = false;
            if (started) { completedLoops = 0; elapsed = 0; ApplyAt(0f, false); RewindInner(); }
            complete = false;
            if (includeDelay) delayElapsed = 0;
        }

        internal void RestartNow()
        {
            RewindNow(true);
            PlayNow();
        }

        // Brings a tween nested in a sequence to local time t (0..FullDuration).
        internal void GotoLocal(float t)
        {
            if (t < delay) return;
            if (!started) { started = true; Startup(); if (onStart != null) onStart(); }
            float inner = t - delay;
            int loopCount = loops < 0 ? 1 : loops;
            if (inner >= duration * loopCount)
            {
                if (complete) return;
                completedLoops = loopCount - 1;
                Apply(duration);
                completedLoops = loopCount;
                if (onUpdate != null) onUpdate();
                if (onStepComplete != null) onStepComplete();
                complete = true;
                if (onComplete != null) onComplete();
                return;
            }
            int loop = duration > 0 ? (int)(inner / duration) : 0;
            if (loop != completedLoops && loopType != LoopType.Yoyo) RewindInner();
            completedLoops = loop;
            Apply(inner - loop * duration);
            if (onUpdate != null) onUpdate();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float PI = (float)Math.PI;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PI / 2f);
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2f);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case Ease.InBack: { const float s = 1.70158f; return t * t * ((s + 1f) * t - s); }
                case Ease.OutElastic:
                {
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    const double a = 1.70158, p = 0.3;
                    double s0 = p / (2 * Math.PI) * Math.Asin(1 / a);
                    return (float)(a * Math.Pow(2, -10 * t) * Math.Sin((t - s0) * (2 * Math.PI) / p) + 1);
                }
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                // The Quart, Quint, Expo and Circ eases, InElastic, InOutElastic, InOutBack,
                // InBounce, InOutBounce and Unset all fall through to here and play linearly;
                // DOTween gives each of them its own curve.
                default: return t;
            }
        }
    }

    // A tween of one value: Startup reads the start, Set applies the eased fraction (0 start .. 1 end).
    public class Tweener : Tween
    {
        internal System.Action startup;
        internal System.Action<float> set;
        internal System.Action rewind;

        internal Tweener(float duration, System.Action startup, System.Action<float> set)
        {
            this.duration = Math.Max(0f, duration);
            this.startup = startup;
            this.set = set;
        }

        internal override void Startup() { if (startup != null) startup(); }
        internal override void ApplyAt(float t, bool forward)
        {
            float f = duration <= 0f ? 1f : Math.Min(1f, Math.Max(0f, t / duration));
            set(f <= 0f ? 0f : f >= 1f ? 1f : Evaluate(ease, f));
        }
        internal override void RewindInner() { if (rewind != null) rewind(); }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float time; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();
        float lastAppendTime;

        internal Sequence() { ease = Ease.Linear; }

        internal void AddTween(float time, Tween t)
        {
            if (t == null) return;
            DOTween.Remove(t);
            t.parent = this;
            t.autoKill = false;
            Insert(new Item { time = time, tween = t });
            duration = Math.Max(duration, time + t.FullDuration);
        }

        // kept in time order; at equal times in the order they were added
        void Insert(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].time > item.time) i--;
            items.Insert(i, item);
        }

        internal void AddAppend(Tween t) { lastAppendTime = duration; AddTween(duration, t); }
        internal void AddJoin(Tween t) { AddTween(lastAppendTime, t); }
        internal void AddInterval(float interval) { duration += interval; }
        internal void AddCallback(float time, TweenCallback cb) { Insert(new Item { time = time, callback = cb }); duration = Math.Max(duration, time); }
        internal void AddPrependInterval(float interval)
        {
            foreach (var i in items) i.time += interval;
            duration += interval;
            lastAppendTime += interval;
        }

        /// <summary>
        /// t is used as is and ease is never read here, so SetEase on a Sequence has no effect in
        /// this stub, whereas DOTween eases the whole sequence timeline.
        /// </summary>
        internal override void ApplyAt(float t, bool forward)
        {
            if (!forward) { for (int i = items.Count - 1; i >= 0; i--) { var it = items[i]; if (it.tween != null && it.tween.started) it.tween.GotoBack(t - it.time); } return; }
            foreach (var it in items.ToArray())
            {
                if (!active) return;
                if (it.time > t) break;
                if (it.callback != null) { if (!it.fired) { it.fired = true; it.callback(); } }
                else it.tween.GotoLocal(t - it.time);
            }
        }

        internal override void RewindInner()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var it = items[i];
                it.fired = false;
                if (it.tween != null && it.tween.started) { it.tween.GotoBack(0f); it.tween.complete = false; it.tween.completedLoops = 0; }
            }
        }

        internal override void OnKilled()
        {
            foreach (var it in items)
                if (it.tween != null && it.tween.active) { it.tween.active = false; if (it.tween.onKill != null) it.tween.onKill(); }
        }
    }

}
