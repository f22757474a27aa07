using System;
using System.Collections.Generic;
using System.IO;
using Host;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welravia.Tests
{
    /// Boots the game as the host does (kernel scene, then IntroScene) in a fresh data folder, and clears the engine
    /// afterwards. Tests drive it through the player loop, the game's commands and the stand-ins' input entry points.
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataDir;

        protected GameTest(bool boot = true)
        {
            DataDir = Path.Combine(Path.GetTempPath(), "welravia-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            UnityEngine.Random.InitState(1);   // the same draws in every run
            if (boot)
            {
                Boot.Start(DataDir);
                Assert.True(Boot.RunUntil(() => uFrameKernel.IsKernelLoaded, 5f), "kernel did not load");
            }
            else
            {
                Engine.Reset();
                Engine.DataPath = DataDir;
            }
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }

        protected static void Publish<T>(T message) { uFrameKernel.EventAggregator.Publish(message); }

        /// Every message of type T published on the kernel's event aggregator from now on.
        protected static List<T> Record<T>()
        {
            var list = new List<T>();
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add);
            return list;
        }

        protected static void Run(float seconds) { Engine.RunSeconds(seconds); }

        protected static bool RunUntil(Func<bool> condition, float maxSeconds = 10f) { return Boot.RunUntil(condition, maxSeconds); }

        protected static GameManagerViewModel GameManager { get { return Boot.GameManager; } }
    }
}
