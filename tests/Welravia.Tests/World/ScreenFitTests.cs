using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class ScreenFitTests : GameTest
    {
        public ScreenFitTests() : base(false) { }

        public override void Dispose()
        {
            Screen.SetResolution(1920, 1080, Screen.fullScreen);
            base.Dispose();
        }

        // JOBS 21.11
        [Fact]
        public void WideScreensArePillarBoxedAndCanvasesMatchTheScreenShape()
        {
            Screen.SetResolution(2400, 1000, true);            // 2.4:1, wider than 2:1
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            var fit = camera.gameObject.AddComponent<CameraAspectUtility>();
            fit.SetCamera();
            Assert.Equal(1f / 12f, camera.rect.x, 4);
            Assert.Equal(5f / 6f, camera.rect.width, 4);
            var background = GameObject.Find("BackgroundCam").GetComponent<Camera>();
            Assert.Equal(Color.black, background.backgroundColor);
            Assert.True(background.depth < camera.depth);
            fit.SetCamera();
            Assert.Single(Object.FindObjectsOfType<Camera>(), c => c.name == "BackgroundCam");

            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
            canvas.AddComponent<AdaptiveCanvasScaleSetter>();
            new GameObject("UICamera").AddComponent<Camera>();
            canvas.AddComponent<UICameraAssignInLevelScene>();
            canvas.SetActive(true);
            Assert.Equal(1f, canvas.GetComponent<CanvasScaler>().matchWidthOrHeight);   // wider: match height
            Assert.Equal("UICamera", canvas.GetComponent<Canvas>().worldCamera.name);
            Assert.Equal("UI", canvas.GetComponent<Canvas>().sortingLayerName);

            Screen.SetResolution(1080, 1920, true);             // portrait: match width, no pillar box
            var narrow = new GameObject("Other Camera").AddComponent<Camera>();
            narrow.gameObject.AddComponent<CameraAspectUtility>().SetCamera();
            Assert.Equal(new Rect(0, 0, 1, 1), narrow.rect);
            var canvas2 = new GameObject("Canvas2");
            canvas2.SetActive(false);
            canvas2.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
            canvas2.AddComponent<AdaptiveCanvasScaleSetter>();
            canvas2.SetActive(true);
            Assert.Equal(0f, canvas2.GetComponent<CanvasScaler>().matchWidthOrHeight);
        }
    }
}
