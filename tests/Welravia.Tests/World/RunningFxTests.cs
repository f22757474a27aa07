using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class RunningFxTests : GameTest
    {
        public RunningFxTests() : base(false) { }

        static ParticleSystem Particles(GameObject parent, string name, float lifetime)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            var ps = go.AddComponent<ParticleSystem>();
            var main = ps.main;
            main.playOnAwake = false;
            main.startLifetime = lifetime;
            main.duration = 0.5f;
            return ps;
        }

        // JOBS 20.14
        [Fact]
        public void DustTrailPlaysAgainstTheMotionOnlyWhileMovingAndTheBuffBurstHidesAfterItsDuration()
        {
            var character = new GameObject("RunningFxController");
            character.SetActive(false);
            var dust = Particles(character, "RunningFx", 0.05f);
            var buff = Particles(character, "BuffFx", 0.05f);
            var sound = buff.gameObject.AddComponent<AudioSource>();
            sound.clip = Resources.Load<AudioClip>("Sound/BuffActivate");
            sound.playOnAwake = false;
            var sprite = character.AddComponent<SpriteRenderer>();
            var fx = character.AddComponent<RunningFxController>();
            character.SetActive(true);
            Assert.False(dust.gameObject.activeSelf);
            Assert.False(sprite.enabled);

            fx.RunningFxOn();
            Assert.True(dust.gameObject.activeSelf);
            Engine.Tick(1f / 30);
            character.transform.position += new Vector3(0.5f, 0, 0);    // moving right: trail points left
            Engine.Tick(1f / 30);
            Assert.True(dust.isPlaying);
            Assert.Equal(90f, dust.transform.eulerAngles.z, 1);
            Engine.RunFrames(3);                                         // standing still
            Assert.False(dust.isEmitting);
            fx.RunningFxOff();
            Assert.False(dust.gameObject.activeSelf);

            fx.ActivateSoundAndFx();
            Assert.True(buff.gameObject.activeSelf);
            Assert.Single(sound.playedClips);
            Engine.RunSeconds(0.6f);
            Assert.False(buff.gameObject.activeSelf);

            fx.FxOn();
            Assert.True(sprite.enabled);
            fx.FxOff();
            Assert.False(sprite.enabled);
        }
    }
}
