// Stand-in for UniRx's Scheduler.MainThread and MainThreadDispatcher: timed work runs on the Unity loop, by game time
// (Time.time), from a hidden DontDestroyOnLoad "MainThreadDispatcher" object made on first use (again after Engine.Reset).
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    public static class Scheduler
    {
        public static readonly IScheduler MainThread = new MainThreadScheduler();
    }

    sealed class MainThreadScheduler : IScheduler
    {
        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        /// <summary>
        /// Now counts game seconds from a fixed base (Time.time), not the wall clock; in UniRx, Now
        /// on this scheduler is the current UTC time, so due times built from Now here follow
        /// Time.time instead.
        /// </summary>
        public DateTimeOffset Now { get { return Epoch.AddSeconds(Time.time); } }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, TimeSpan.Zero, action);
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var inner = new SingleAssignmentDisposable();
            var item = new MainThreadDispatcher.Item { due = Time.time + (float)Math.Max(0, dueTime.TotalSeconds) };
            item.run = () => { if (!inner.IsDisposed) inner.Disposable = action(this, state); };
            MainThreadDispatcher.Enqueue(item);
            return StableCompositeDisposable.Create(Disposable.Create(() => item.cancelled = true), inner);
        }
    }

    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        internal sealed class Item { public float due; public Action run; public bool cancelled; }

        static MainThreadDispatcher instance;
        static readonly List<Item> queue = new List<Item>();

        static MainThreadDispatcher()
        {
            Engine.Resetting += () => { queue.Clear(); instance = null; };
        }

        internal static void Enqueue(Item item)
        {
            queue.Add(item);
            if (instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadDispatcher>();
            }
        }

        void Update()
        {
            var now = Time.time;
            foreach (var item in queue.ToArray())
            {
                if (item.cancelled) { queue.Remove(item); continue; }
                if (item.due > now) continue;
                queue.Remove(item);
                item.run();
            }
        }
    }
}
