using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Welravia.Tests
{
    public class ObbTests : GameTest
    {
        // JOBS 1.1: on a device where the expansion file is present, the Android boot step opens IntroScene at once.
        [Fact]
        public void ExpansionFilePresentOpensTheIntroAtOnce()
        {
            var loaded = new List<Tuple<string, LoadSceneMode>>();
            Action<Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(Tuple.Create(scene.name, mode));
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                new GameObject("ObbDownloader").AddComponent<ObbDownloader>();
                Run(0.1f);
            }
            finally { SceneManager.sceneLoaded -= onLoaded; }
            Assert.Equal(Tuple.Create("IntroScene", LoadSceneMode.Single), Assert.Single(loaded));
        }
    }
}
