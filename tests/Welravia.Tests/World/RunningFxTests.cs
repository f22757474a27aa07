using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The player's running and buff effects in the first level (the RunningFxController every character holds).
    /// Nothing in the game's code turns them on (its animations would), so the test calls the controller's switches.
    public class RunningFxTests : WorldLevel
    {
        [Fact]
        public void DustTrailPlaysAgainstTheMotionOnlyWhileMovingAndTheBuffBurstHidesAfterItsDuration()
        {
            var controller = Player.transform.Find("RunningFxController");
            var fx = controller.GetComponent<RunningFxController>();
            var dust = controller.Find("RunningFx").GetComponent<ParticleSystem>();
            var buff = controller.Find("BuffFx").GetComponent<ParticleSystem>();
            var sound = buff.GetComponent<AudioSource>();
            var sprite = controller.GetComponent<SpriteRenderer>();
            Assert.False(dust.gameObject.activeSelf);
            Assert.False(sprite.enabled);

            fx.RunningFxOn();
            Assert.True(dust.gameObject.activeSelf);
            var agent = Player.GetComponent<PolyNav.PolyNavAgent>();
            TapGround(new Vector2(3, 0));                                // walking right: the trail points left
            Engine.RunFrames(5);
            Assert.True(agent.hasPath);
            Assert.True(dust.isPlaying);
            Assert.Equal(90f, dust.transform.eulerAngles.z, 1);
            Assert.True(RunUntil(() => !agent.hasPath));
            Engine.RunFrames(3);                                         // standing still
            Assert.False(dust.isEmitting);
            fx.RunningFxOff();
            Assert.False(dust.gameObject.activeSelf);

            fx.ActivateSoundAndFx();
            Assert.True(buff.gameObject.activeSelf);
            Assert.Single(sound.playedClips);
            Engine.RunSeconds(buff.main.duration + 0.1f);
            Assert.False(buff.gameObject.activeSelf);

            fx.FxOn();
            Assert.True(sprite.enabled);
            fx.FxOff();
            Assert.False(sprite.enabled);
        }
    }
}
