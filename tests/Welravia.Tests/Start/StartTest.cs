using System;
using System.Collections.Generic;
using Host;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// Helpers of the start's tests: the user played through the intro, messages recorded, scenes waited for.
    public abstract class StartTest : GameTest
    {
        protected static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

        /// Moves between scenes as the game does (SceneTransitionCommand) and waits until the next scene has loaded
        /// and the loading scene is gone.
        protected static void Transition(string from, string to, LoadingType loading = LoadingType.BlackScreen, ISceneSettings settings = null)
        {
            Publish(new SceneTransitionCommand { UnloadSceneName = from, LoadSceneName = to, LoadingType = loading, SceneSettings = settings });
            Assert.True(RunUntil(() => !Boot.IsSceneLoaded(from), 5f), from + " not unloaded");
            Assert.True(RunUntil(() => Boot.IsSceneLoaded(to) && !Boot.IsSceneLoaded("LoadingScene"), 10f), to + " not loaded");
        }

        /// From the main menu into a level, the player being Christine (as a quest start hands it on).
        protected static void EnterLevel(string level)
        {
            Transition("MainMenuScene", "Level_" + level, LoadingType.BlackScreen,
                new LevelSceneSettings { prevSceneName = "MainMenuScene", playerCharacter = PlayableCharacter.Christine });
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 5f), "level did not start");
        }
    }
}
