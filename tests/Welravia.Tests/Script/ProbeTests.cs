using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Welravia.Tests
{
    public class ProbeTests : GameTest
    {
        readonly ITestOutputHelper o;
        public ProbeTests(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Probe()
        {
            Publish(new SceneTransitionCommand { UnloadSceneName = "IntroScene", LoadSceneName = "Level_Hall1910", LoadingType = LoadingType.BlackScreen, SceneSettings = new LevelSceneSettings { prevSceneName = "IntroScene" } });
            var ok = RunUntil(() => Object.FindObjectOfType<LevelScene>() != null && GameManager.GameStatus == GameStatus.Normal, 20f);
            o.WriteLine("ok " + ok + " status " + GameManager.GameStatus + " cam " + Camera.main.orthographicSize);
            foreach (var c in GameManager.CharacterCollection) o.WriteLine("char " + c.name);
        }
    }
}
