using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class MinigameZoneTests : GameTest
    {
        // JOBS 19.8
        [Fact]
        public void APlayerEnteringTheZonePublishesItsResultOnlyDuringAMinigame()
        {
            int successes = 0;
            uFrameKernel.EventAggregator.GetEvent<MinigameSuccessEvent>().Subscribe(_ => successes++);

            var zone = new GameObject("GoalZone");
            zone.AddComponent<BoxCollider2D>().isTrigger = true;
            zone.AddComponent<PublishMinigameCommand>().result = MinigameResult.Success;

            var player = new GameObject("Player") { tag = "Player" };
            player.transform.position = new Vector3(10, 0, 0);
            var box = new GameObject("PlayerTriggerBox");
            box.transform.SetParent(player.transform, false);
            box.AddComponent<BoxCollider2D>();
            var stranger = new GameObject("Cat");
            stranger.transform.position = new Vector3(10, 0, 0);
            var strangerBox = new GameObject("Box");
            strangerBox.transform.SetParent(stranger.transform, false);
            strangerBox.AddComponent<BoxCollider2D>();

            player.transform.position = Vector3.zero;          // in Normal status: nothing
            Engine.Tick(1f / 30);
            Assert.Equal(0, successes);
            player.transform.position = new Vector3(10, 0, 0);
            Engine.Tick(1f / 30);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });
            stranger.transform.position = Vector3.zero;        // not under a Player-tagged object
            Engine.Tick(1f / 30);
            Assert.Equal(0, successes);
            player.transform.position = Vector3.zero;
            Engine.Tick(1f / 30);
            Assert.Equal(1, successes);
            Engine.RunFrames(5);                               // staying inside publishes no more
            Assert.Equal(1, successes);
        }
    }
}
