using System;
using System.Collections.Generic;
using System.IO;
using Host;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welravia.Tests
{
    /// Boots the game as the host does (ObbScene, then IntroScene, which loads the kernel scene) in a fresh data folder, and clears the engine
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

        /// The errors and exceptions logged from its making until it is disposed.
        protected sealed class LoggedErrors : List<string>, IDisposable
        {
            public LoggedErrors() { Application.logMessageReceived += OnLog; }
            void OnLog(string text, string stack, LogType type) { if (type == LogType.Exception || type == LogType.Error) Add(text); }
            public void Dispose() { Application.logMessageReceived -= OnLog; }
        }

        /// Every message of type T published on the kernel's event aggregator from now on.
        protected static List<T> Record<T>()
        {
            var list = new List<T>();
            uFrameKernel.EventAggregator.GetEvent<T>().Subscribe(list.Add);
            return list;
        }

        protected static void Run(float seconds) { Engine.RunSeconds(seconds); }

        protected static bool RunUntil(Func<bool> condition, float maxSeconds = 10f) { return Boot.RunUntil(condition, maxSeconds); }

        /// Plays the user through the intro (agreeing to each consent popup by tapping its button, as the host's --play
        /// does) until the main menu is reached; returns the consent popups tapped, in order.
        protected static List<string> PlayToMainMenu()
        {
            var tapped = new List<string>();
            while (true)
            {
                Button button = null;
                Assert.True(RunUntil(() => Boot.IsMainMenuReached() || (button = Boot.OpenConsentButton()) != null, 20f), "stuck in the intro");
                if (button == null) { Run(0.2f); return tapped; }
                Run(0.5f);
                tapped.Add(button.transform.parent.parent.name);
                Tap(button.gameObject);
            }
        }

        /// Taps "tap to start" on the title once it shows (a new game while Quest_1 was never played).
        protected static void TapToStart()
        {
            var tap = UnityEngine.Object.FindObjectOfType<TitleScreenView>().uiContainer.transform.Find("ButtonTapToStart").gameObject;
            Assert.True(RunUntil(() => tap.activeInHierarchy, 5f), "no tap to start");
            Tap(tap);
        }

        /// Plays the user to the main menu and taps "tap to start": a new game's first level, once it has started (Normal).
        protected static void PlayToLevel()
        {
            PlayToMainMenu();
            TapToStart();
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 20f), "level not started: " + GameManager.GameStatus);
        }

        /// The user taps the object (a button, a toggle...): it must be showing and take the tap.
        protected static void Tap(GameObject target)
        {
            Assert.True(target != null && target.activeInHierarchy, (target == null ? "nothing" : target.name) + " is not showing");
            Assert.True(UserInput.Tap(target), target.name + " took no tap");
        }

        /// The user types the text into the input field on the object and ends the edit.
        protected static void TypeInto(GameObject field, string text)
        {
            Assert.True(field != null && field.activeInHierarchy, (field == null ? "nothing" : field.name) + " is not showing");
            Assert.True(UserInput.Type(field, text), field.name + " took no typing");
        }

        /// The user taps the object at the path ("Root/Child/...", as GameObject.Find reads it).
        protected static void Tap(string path) { Tap(GameObject.Find(path)); }

        protected static GameManagerViewModel GameManager { get { return Boot.GameManager; } }
    }
}
