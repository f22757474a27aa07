using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// Loads a level through the game's scene transition (as the quest start does) and runs until its level manager
    /// has started it (GameStatus Normal).
    public static class WorldLevel
    {
        public static void Load(string level = "Hall1910", System.Action whileLoading = null)
        {
            Engine.RunSeconds(1f);                               // the intro's first second
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new SceneTransitionCommand
            {
                UnloadSceneName = "IntroScene", LoadSceneName = "Level_" + level, LoadingType = LoadingType.BlackScreen,
                SceneSettings = new LevelSceneSettings { prevSceneName = "IntroScene" }
            });
            if (whileLoading != null)
            {
                Assert.True(Host.Boot.RunUntil(() => GameObject.Find("_GameSceneRoot/Field") != null, 20f), "level field active");
                whileLoading();
            }
            Assert.True(Host.Boot.RunUntil(() => Host.Boot.GameManager.GameStatus == GameStatus.Normal, 20f), "level started");
        }

        public static GameObject Player { get { return MMTools.GetObject(ObjectType.Character, "Player"); } }
    }
}
