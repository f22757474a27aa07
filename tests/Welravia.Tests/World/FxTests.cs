/*
 * Drives the first level's FX service the way the game's conversations do, by playing sequencer
 * strings through DialogueManager, and then inspects the children of the FxRoot object. Sequence
 * plays a string and lets two frames run before any assertion reads the result. The tests cover
 * where a new instance is placed and whether it starts active, playing and stopping one instance
 * by name, and destroying every instance through ClearFx or the end of the level. FxHelperTests
 * checks the standalone helper components WheelRotate, RotateBehaviour and
 * CFX_AutoDestructShuriken, each on a GameObject the test builds.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The FX service in the first level, reached as the game's conversations reach it: through the sequencer commands
    /// GenerateFx, PlayFx, StopFx and ClearFx. The data names no FX prefab; the host's prefab table holds a looping
    /// particle (Fx_Loop) and a one-shot one replayed by its ParticleLooper (Fx_Once).
    public class FxTests : WorldLevel
    {
        /// <summary>
        /// Looked up by name on every access; GameObject.Find only finds active objects, and
        /// .transform throws if nothing is found.
        /// </summary>
        static Transform FxRoot { get { return GameObject.Find("FxRoot").transform; } }

        static void Sequence(string sequence)
        {
            DialogueManager.PlaySequence(sequence);
            // The assertions read FxRoot straight after this call, so the sequencer commands must
            // have run within these two frames.
            Engine.RunFrames(2);
        }

        [Fact]
        public void GenerateFxPlacesANamedInstanceUnderTheFxRootAtTheIsoPosition()
        {
            // The fifth argument decides whether the instance starts active: Sparkle_1, given
            // false, is found inactive and Sparkle_2, given true, active.
            Sequence("GenerateFx(Sparkle_1, Fx_Loop, 2, 1, false, 0); GenerateFx(Sparkle_2, Fx_Loop, 0, 0, true, 0)");
            var fx = FxRoot.Find("Sparkle_1");
            Assert.NotNull(fx);
            Assert.False(fx.gameObject.activeSelf);
            // The world position that iso coordinates (2, 1) map to, checked exactly.
            Assert.Equal(new Vector3(1f, 1.5f, 2.99f), fx.position);
            Assert.True(FxRoot.Find("Sparkle_2").gameObject.activeSelf);
        }

        [Fact]
        public void ControlFxPlaysAndStopsTheFxOfThatNameOnly()
        {
            // Both instances start inactive, so playing Glow can be shown to leave Other
            // untouched.
            Sequence("GenerateFx(Glow, Fx_Once, 0, 0, false, 1); GenerateFx(Other, Fx_Once, 0, 0, false, 1)");
            var glow = FxRoot.Find("Glow").gameObject;
            var particles = glow.GetComponent<ParticleSystem>();
            Sequence("PlayFx(Glow)");
            Assert.True(glow.activeSelf);
            Assert.True(particles.isPlaying);                // its looper plays it
            Assert.False(FxRoot.Find("Other").gameObject.activeSelf);
            Sequence("StopFx(Glow)");
            // StopFx only deactivates: the instance is still found under FxRoot.
            Assert.False(glow.activeSelf);
        }

        [Fact]
        public void ClearFxAndLevelEndDestroyEveryTrackedFx()
        {
            Sequence("GenerateFx(A, Fx_Loop, 0, 0, true, 0); GenerateFx(B, Fx_Loop, 0, 0, false, 0)");
            // Inactive instances count as children too, so both are tracked.
            Assert.Equal(2, FxRoot.childCount);
            Sequence("ClearFx()");
            Assert.Equal(0, FxRoot.childCount);

            // The player takes the (unlocked) portal to Front1910: the FX lasts until the level has ended.
            Sequence("GenerateFx(C, Fx_Loop, 0, 0, true, 0)");
            // Recording starts before the portal walk so that both level-end states are caught.
            var ends = Record<LevelEndReadyEvent>();
            WalkOntoTheFront1910Portal();
            Assert.True(RunUntil(() => ends.Count > 0, 5f), "the level did not end");
            Assert.Equal(LevelEndReadyEventState.Start, ends[0].State);
            // At the Start state the instance C still exists.
            Assert.Equal(1, FxRoot.childCount);
            Assert.True(RunUntil(() => ends.Exists(e => e.State == LevelEndReadyEventState.End), 5f), "no level end");
            // One more frame after the End state before FxRoot is expected to be empty.
            Engine.Tick(Host.Boot.FrameTime);
            Assert.Equal(0, FxRoot.childCount);
        }
    }

    /// <summary>
    /// Builds each helper component on a new GameObject and advances the engine by hand.
    /// </summary>
    public class FxHelperTests : GameTest
    {
        public FxHelperTests() : base(false) { }

        [Fact]
        public void WheelTurnsOnlyWhileMovingOnXYAndParticleObjectsGoWhenTheirParticlesDie()
        {
            var wheel = new GameObject("Wheel").AddComponent<WheelRotate>();
            wheel.rotateSpeed = 10f;
            // With no movement the first tick leaves the rotation at identity, so the wheel turns
            // only when its position changes.
            Engine.Tick(Host.Boot.FrameTime);
            Assert.Equal(Quaternion.identity, wheel.transform.rotation);
            wheel.transform.position = new Vector3(1, 0, 0);
            Engine.Tick(Host.Boot.FrameTime);
            var turned = wheel.transform.rotation;
            Assert.NotEqual(Quaternion.identity, turned);
            // A z angle above 180 is a negative, clockwise turn for a move along +x.
            Assert.True(wheel.transform.eulerAngles.z > 180f, "clockwise: " + wheel.transform.eulerAngles.z);
            wheel.transform.position = new Vector3(1, 0, 5);  // z only
            Engine.Tick(Host.Boot.FrameTime);
            Assert.Equal(turned, wheel.transform.rotation);

            var spinner = new GameObject("Spinner").AddComponent<RotateBehaviour>();
            spinner.RotationAmount = new Vector3(0, 0, 90);
            Engine.RunSeconds(0.5f);
            // Traced from the numbers: 90 per second for 0.5 s gives about 45 degrees, and the 40
            // to 50 range allows for frame steps.
            Assert.InRange(spinner.transform.eulerAngles.z, 40f, 50f);

            // Self-destruct once the particles die, or only deactivate.
            var burst = new GameObject("Burst");
            var ps = burst.AddComponent<ParticleSystem>();
            // No loop, a 1 s duration and a 0.5 s lifetime leave no live particles after about 1.5
            // s.
            var main = ps.main; main.loop = false; main.duration = 1f; main.startLifetime = 0.5f;
            burst.AddComponent<CFX_AutoDestructShuriken>();
            var dust = new GameObject("Dust");
            var ps2 = dust.AddComponent<ParticleSystem>();
            var main2 = ps2.main; main2.loop = false; main2.duration = 1f; main2.startLifetime = 0.5f;
            dust.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            Engine.RunSeconds(1f);
            // After 1 s both objects are still present and active.
            Assert.True(burst != null && dust.activeSelf);
            Engine.RunSeconds(1f);
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(burst == null);
            Assert.False(dust.activeSelf);
        }
    }
}
