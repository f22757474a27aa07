using Host;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The game started on a screen of a given shape (the boot waits for the test to set it).
    public class ScreenFitTests : GameTest
    {
        public ScreenFitTests() : base(false) { }

        public override void Dispose()
        {
            Screen.SetResolution(1920, 1080, Screen.fullScreen);
            base.Dispose();
        }

        void BootOn(int width, int height)
        {
            Screen.SetResolution(width, height, true);
            Boot.Start(DataDir);
            Assert.True(RunUntil(() => uFrameKernel.IsKernelLoaded, 5f), "kernel did not load");
        }

        static CanvasScaler Scaler(string path) { return GameObject.Find(path).GetComponent<CanvasScaler>(); }

        // On a screen wider than 2:1 the cameras are pillar-boxed to 2:1 with one black background camera
        // behind them; the level's canvas, drawn by the UI camera on the UI layer, matches the screen's height.
        [Fact]
        public void WideScreenIsPillarBoxedAndTheLevelCanvasMatchesHeight()
        {
            BootOn(2400, 1000);                                    // 2.4:1
            Assert.Equal(1f / 12f, Camera.main.rect.x, 4);
            Assert.Equal(5f / 6f, Camera.main.rect.width, 4);
            Assert.Equal(5f / 6f, GameObject.Find("UICamera").GetComponent<Camera>().rect.width, 4);
            var background = Assert.Single(Object.FindObjectsOfType<Camera>(), c => c.name == "BackgroundCam");
            Assert.Equal(Color.black, background.backgroundColor);
            Assert.True(background.depth < Camera.main.depth);

            PlayToLevel();
            var canvas = GameObject.Find("_GameSceneRoot/GameUICanvas");
            Assert.Equal(1f, canvas.GetComponent<CanvasScaler>().matchWidthOrHeight);
            Assert.Equal("UICamera", canvas.GetComponent<Canvas>().worldCamera.name);
            Assert.Equal("UI", canvas.GetComponent<Canvas>().sortingLayerName);
        }

        // A screen narrower than the canvases' 16:9 keeps the whole viewport and matches width.
        [Fact]
        public void NarrowScreenKeepsTheViewportAndCanvasesMatchWidth()
        {
            BootOn(1080, 1920);
            Assert.Equal(new Rect(0, 0, 1, 1), Camera.main.rect);
            Assert.Equal(0f, Scaler("DontDestroyObject/TutorialCanvas").matchWidthOrHeight);
        }
    }
}
