/*
 * Each test publishes a camera-effect command, advances game time with Run or Engine.Tick, and
 * then checks the effect controller's active flags, its shader material values and how many times
 * the callbacks ran. The colour, screen and UI filters are read through the materials held by
 * CameraFxControllerVC and UICameraFxControllerVC. The popup test reads the main camera's far clip
 * plane, and the rain test drives a particle system through Dialogue System sequence commands. No
 * test depends on another, but some first play into a level.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class CameraFxTests : GameTest
    {
        /// <summary>
        /// The property names come from the controller's own constants, so the asserts read the
        /// same shader properties the tweens write.
        /// </summary>
        const string ColorProp = CameraFxControllerVC.ShaderoMaterialProperty_Color;
        const string FadeProp = CameraFxControllerVC.ShaderoMaterialProperty_Fade;

        /// <summary>
        /// The controller is looked up again on each access rather than cached, so every test reads
        /// the instance in the current scene.
        /// </summary>
        static CameraFxControllerVC Fx { get { return Object.FindObjectOfType<CameraFxControllerVC>(); } }

        [Fact]
        public void ColorFilterTweensToTheColourAlphaThenClearsAndAKilledTweenStillCallsBack()
        {
            var fx = Fx;
            // A completed tween is also killed; the callback still runs once.
            int done = 0;
            var tint = new Color(1, 0, 0, 0.5f);
            // A 1 s tween checked at 0.5 s and again at 1.1 s: the filter is active halfway with
            // no callback yet, and by the end the callback has run exactly once.
            Publish(new SetColorFilterCommand { Type = ColorFilterType.Corner, Color = tint, Duration = 1f, EndCallback = () => done++ });
            Run(0.5f);
            Assert.True(fx.colorFilterCorner_active);
            Assert.Equal(0, done);
            Run(0.6f);
            Assert.Equal(1, done);
            // The fade ends at the tint's alpha (0.5), while the colour property gets the whole
            // tint.
            Assert.Equal(0.5f, fx.colorFilterCorner_material.GetFloat(FadeProp), 3);
            Assert.Equal(tint, fx.colorFilterCorner_material.GetColor(ColorProp));
            Assert.False(fx.colorFilterFull_active);          // other types untouched

            // A set still running is killed by a clear of the same type: its callback runs at once.
            int killed = 0, cleared = 0;
            // This Top tween lasts 2 s, so the clear at 0.5 s arrives while it is still running.
            Publish(new SetColorFilterCommand { Type = ColorFilterType.Top, Color = Color.black, Duration = 2f, EndCallback = () => killed++ });
            Run(0.5f);
            Publish(new ClearColorFilterCommand { Type = ColorFilterType.Top, Duration = 0.5f, EndCallback = () => cleared++ });
            // The killed set's callback has already run before any further frame, while the 0.5 s
            // clear has not finished yet.
            Assert.Equal(1, killed);
            Assert.Equal(0, cleared);
            Run(0.7f);
            Assert.Equal(1, killed);
            Assert.Equal(1, cleared);
            Assert.False(fx.colorFilterTop_active);
            // After the clear, the Top filter's fade is back to 0 and its active flag is off.
            Assert.Equal(0f, fx.colorFilterTop_material.GetFloat(FadeProp));
        }

        [Fact]
        public void ScreenFiltersFadeInAndOutAndTheMainMenuClearsThemAll()
        {
            var fx = Fx;
            int done = 0;
            // The sepia command sets no duration and the broken-glass command is instant, so only
            // the grayscale callback waits for time to pass.
            Publish(new SetGrayscaleFilterCommand { Duration = 0.5f, EndCallback = () => done++ });
            Publish(new SetFOWFilterCommand { Size = 0.25f, Duration = 0.5f });
            Publish(new SetSepiaFilterCommand());
            Publish(new SetBrokenGlassCommand { EndCallback = () => done++ });
            Assert.True(fx.screenFilterBrokenGlass_active);   // instant
            Assert.Equal(1, done);
            Run(0.7f);
            Assert.Equal(2, done);
            Assert.True(fx.screenFilterGrayscale_active && fx.screenFilterFOW_active && fx.screenFilterSepia_active);
            Assert.Equal(1f, fx.screenFilterGrayscale_material.GetFloat("_Fade"));
            // These are the values the test expects after the fades have finished, for a FOW size
            // of 0.25 and the sepia command's defaults.
            Assert.Equal(-0.5f, fx.screenFilterFOW_material.GetFloat("_Generate_Donut_Size_1"), 3);
            Assert.Equal(0.36f, fx.screenFilterSepia_material.GetFloat("_Fade"), 3);

            Publish(new ClearGrayscaleFilterCommand { Duration = 0.3f, EndCallback = () => done++ });
            Run(0.5f);
            Assert.Equal(3, done);
            Assert.False(fx.screenFilterGrayscale_active);
            Assert.Equal(0f, fx.screenFilterGrayscale_material.GetFloat("_Fade"));

            // The main-menu start clears every filter still on; afterwards the FOW donut size is
            // back to 2.
            Publish(new MainMenuStartEvent());
            Run(2f);
            Assert.False(fx.screenFilterFOW_active || fx.screenFilterSepia_active || fx.screenFilterBrokenGlass_active);
            Assert.Equal(2f, fx.screenFilterFOW_material.GetFloat("_Generate_Donut_Size_1"));
        }

        [Fact]
        public void UIFadeTweensToBlackRunsItsCallbackOnceAndClearsBack()
        {
            var ui = Object.FindObjectOfType<UICameraFxControllerVC>();
            int done = 0;
            Publish(new SetUIColorFilterCommand { Color = Color.black, Duration = 1f, EndCallback = () => done++ });
            Run(0.5f);
            Assert.True(ui.uiColorFilterFull_active);
            Assert.Equal(0, done);
            // The range is wide because only the halfway point of the fade is checked, not its
            // easing curve.
            Assert.InRange(ui.uiColorFilterFull_material.GetFloat(UICameraFxControllerVC.ShaderoMaterialProperty_Fade), 0.2f, 0.8f);
            Run(0.6f);
            Assert.Equal(1, done);
            Assert.Equal(1f, ui.uiColorFilterFull_material.GetFloat(UICameraFxControllerVC.ShaderoMaterialProperty_Fade));
            Assert.Equal(Color.black, ui.uiColorFilterFull_material.GetColor(UICameraFxControllerVC.ShaderoMaterialProperty_Color));

            int cleared = 0;
            Publish(new ClearUIColorFilterCommand { Duration = 0.5f, EndCallback = () => cleared++ });
            // At 0.2 s into a 0.5 s clear the filter stays active and no callback has run; after
            // 0.7 s in all, both have changed.
            Run(0.2f);
            Assert.Equal(0, cleared);
            Assert.True(ui.uiColorFilterFull_active);
            Run(0.5f);
            Assert.Equal(1, cleared);
            Assert.False(ui.uiColorFilterFull_active);
            Assert.Equal(0f, ui.uiColorFilterFull_material.GetFloat(UICameraFxControllerVC.ShaderoMaterialProperty_Fade));
        }

        [Fact]
        public void AFullScreenPopupHidesTheWorldUntilItCloses()
        {
            PlayToLevel();
            PlayThroughTests.PlayQuest1ToEntry2();                   // the hint button shows from then on
            var camera = Camera.main;
            const string hud = LevelUITest.Hud;
            // The pause popup sets the game status to Popup but leaves the far clip plane at 1000,
            // so the world stays drawn.
            Tap(hud + "ButtonPause");                                  // not a full-screen popup
            Assert.Equal(GameStatus.Popup, GameManager.GameStatus);
            Assert.Equal(1000f, camera.farClipPlane);
            Tap("_GameSceneRoot/GameUICanvas/PauseUI/UIContainer/ButtonClose");

            Run(0.1f);
            Tap(hud + "ButtonHint");                                   // the hint popup, a NewScreen popup
            Assert.Equal(GameStatus.Popup, GameManager.GameStatus);
            // A far clip plane of 0 is how the full-screen hint popup hides the world; closing the
            // modal with its second button restores 1000.
            Assert.Equal(0f, camera.farClipPlane);
            Tap(Object.FindObjectOfType<BaseModalPopupUIView>().uiContainer.transform.Find("PnlPopupUI/BtnGroup/BtnButton2").gameObject);
            Assert.Equal(1000f, camera.farClipPlane);

            camera.transform.position = new Vector3(4, 5, -10);
            // The ending scene moves the camera back to x 0, y 0 and keeps z at -10.
            Publish(new EndingSceneStartEvent());
            Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
        }

        [Fact]
        public void RainIsAttachedToTheCameraItsEmissionEasedToACountAndItIsCleared()
        {
            DialogueManager.PlaySequence("CreateRainFx()");
            Engine.Tick(Host.Boot.FrameTime);
            // The rain prefab's clone is expected under the main camera after one tick; FindRain
            // is the fallback if the path differs.
            var rain = Camera.main.transform.Find("FieldFx_Rain_TinStory(Clone)/Rain") ?? FindRain();
            Assert.NotNull(rain);
            var emission = rain.GetComponent<ParticleSystem>().emission;
            Assert.Equal(0f, emission.rateOverTime.constant);

            // The rate starts at 0 and eases to 100 over 1 s: it is between 30 and 70 at 0.5 s and
            // exactly 100 at 1.2 s.
            DialogueManager.PlaySequence("ControlRainFx(100, 1)");
            Run(0.5f);
            Assert.InRange(emission.rateOverTime.constant, 30f, 70f);
            Run(0.7f);
            Assert.Equal(100f, emission.rateOverTime.constant);

            DialogueManager.PlaySequence("ClearRainFx()");
            Engine.RunFrames(2);
            // Unity's overloaded == reports a destroyed object as null, even though the C#
            // reference still exists.
            Assert.True(rain == null);
            DialogueManager.PlaySequence("ControlRainFx(20, 0)");      // creates the rain again when needed
            Engine.RunFrames(2);
            Assert.NotNull(FindRain());
        }

        /// <summary>
        /// This searches inactive children too, and returns the first particle system named Rain,
        /// or null if there is none.
        /// </summary>
        static Transform FindRain()
        {
            foreach (var ps in Camera.main.GetComponentsInChildren<ParticleSystem>(true))
                if (ps.name == "Rain") return ps.transform;
            return null;
        }
    }
}
