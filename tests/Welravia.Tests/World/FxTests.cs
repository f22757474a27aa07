using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class FxTests : GameTest
    {
        static Transform FxRoot { get { return GameObject.Find("FxRoot").transform; } }

        // JOBS 22.1
        [Fact]
        public void GenerateFxPlacesANamedInstanceUnderTheFxRootAtTheIsoPosition()
        {
            Publish(new GenerateFxCommand { Name = "Sparkle_1", FxName = "Sparkle", Position = new Vector3(2, 1, 0), PlayOnAwake = false });
            Publish(new GenerateFxCommand { Name = "Sparkle_2", FxName = "Sparkle", Position = Vector3.zero, PlayOnAwake = true });
            var fx = FxRoot.Find("Sparkle_1");
            Assert.NotNull(fx);
            Assert.False(fx.gameObject.activeSelf);
            Assert.Equal(new Vector3(1f, 1.5f, 2.99f), fx.position);
            Assert.True(FxRoot.Find("Sparkle_2").gameObject.activeSelf);
        }

        // JOBS 22.3
        [Fact]
        public void ControlFxPlaysAndStopsTheFxOfThatNameOnly()
        {
            Publish(new GenerateFxCommand { Name = "Glow", FxName = "Glow", PlayOnAwake = false });
            Publish(new GenerateFxCommand { Name = "Other", FxName = "Glow", PlayOnAwake = false });
            var glow = FxRoot.Find("Glow").gameObject;
            Publish(new ControlFxCommand { ObjectName = "Glow", ControlCommand = "play" });
            Assert.True(glow.activeSelf);
            Assert.False(FxRoot.Find("Other").gameObject.activeSelf);
            Publish(new ControlFxCommand { ObjectName = "Glow", ControlCommand = "pause" });   // unknown word: logged only
            Assert.True(glow.activeSelf);
            Publish(new ControlFxCommand { ObjectName = "Glow", ControlCommand = "stop" });
            Assert.False(glow.activeSelf);
        }

        // JOBS 22.4
        [Fact]
        public void ClearFxAndLevelEndDestroyEveryTrackedFx()
        {
            Publish(new GenerateFxCommand { Name = "A", FxName = "Glow", PlayOnAwake = true });
            Publish(new GenerateFxCommand { Name = "B", FxName = "Glow", PlayOnAwake = false });
            Publish(new ClearFxCommand());
            Engine.Tick(1f / 30);
            Assert.Equal(0, FxRoot.childCount);

            Publish(new GenerateFxCommand { Name = "C", FxName = "Glow", PlayOnAwake = true });
            Publish(new LevelEndReadyEvent { State = LevelEndReadyEventState.Start });
            Engine.Tick(1f / 30);
            Assert.Equal(1, FxRoot.childCount);
            Publish(new LevelEndReadyEvent { State = LevelEndReadyEventState.End });
            Engine.Tick(1f / 30);
            Assert.Equal(0, FxRoot.childCount);
        }
    }

    public class FxHelperTests : GameTest
    {
        public FxHelperTests() : base(false) { }

        // JOBS 22.5
        [Fact]
        public void WheelTurnsOnlyWhileMovingOnXYAndParticleObjectsGoWhenTheirParticlesDie()
        {
            var wheel = new GameObject("Wheel").AddComponent<WheelRotate>();
            wheel.rotateSpeed = 10f;
            Engine.Tick(1f / 30);
            Assert.Equal(Quaternion.identity, wheel.transform.rotation);
            wheel.transform.position = new Vector3(1, 0, 0);
            Engine.Tick(1f / 30);
            var turned = wheel.transform.rotation;
            Assert.NotEqual(Quaternion.identity, turned);
            Assert.True(wheel.transform.eulerAngles.z > 180f, "clockwise: " + wheel.transform.eulerAngles.z);
            wheel.transform.position = new Vector3(1, 0, 5);  // z only
            Engine.Tick(1f / 30);
            Assert.Equal(turned, wheel.transform.rotation);

            var spinner = new GameObject("Spinner").AddComponent<RotateBehaviour>();
            spinner.RotationAmount = new Vector3(0, 0, 90);
            Engine.RunSeconds(0.5f);
            Assert.InRange(spinner.transform.eulerAngles.z, 40f, 50f);

            // Self-destruct once the particles die, or only deactivate.
            var burst = new GameObject("Burst");
            var ps = burst.AddComponent<ParticleSystem>();
            var main = ps.main; main.loop = false; main.duration = 1f; main.startLifetime = 0.5f;
            burst.AddComponent<CFX_AutoDestructShuriken>();
            var dust = new GameObject("Dust");
            var ps2 = dust.AddComponent<ParticleSystem>();
            var main2 = ps2.main; main2.loop = false; main2.duration = 1f; main2.startLifetime = 0.5f;
            dust.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            Engine.RunSeconds(1f);
            Assert.True(burst != null && dust.activeSelf);
            Engine.RunSeconds(1f);
            Assert.True(burst == null);
            Assert.False(dust.activeSelf);
        }
    }
}
