using System;
using System.Collections.Generic;
using Host;
using uFrame.Kernel;
using UnityEngine.SceneManagement;
using Xunit;

namespace Welravia.Tests
{
    public class ObbTests : GameTest
    {
        public ObbTests() : base(boot: false) { }

        // The host's first scene holds the Android boot step; on a device where the expansion file is present
        // it opens IntroScene at once, and the intro's scene loads the kernel beside it.
        [Fact]
        public void TheBootPassesThroughObbDownloaderToTheIntro()
        {
            var loaded = new List<string>();
            Action<UnityEngine.SceneManagement.Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name + " " + mode);
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                Boot.Start(DataDir);
                Assert.True(RunUntil(() => uFrameKernel.IsKernelLoaded, 5f), "kernel did not load");
            }
            finally { SceneManager.sceneLoaded -= onLoaded; }
            Assert.Equal(new[] { "ObbScene Single", "IntroScene Single", "KernelScene Additive" }, loaded);
            Assert.False(Boot.IsSceneLoaded(Boot.FirstScene));
        }
    }
}
