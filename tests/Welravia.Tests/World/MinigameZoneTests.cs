using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// A new game in Hall1910: the Phantom (placed by the level's data) starts run-away #1, and its goal zone under
    /// Field/Minigames ends it.
    public class MinigameZoneTests : GameTest
    {
        // JOBS 19.7, 19.8
        [Fact]
        public void TheRunawayStartedByThePhantomIsWonByWalkingIntoItsGoalZone()
        {
            PlayToMainMenu();
            TapToStart();
            MinigamePlay.InHall1910(() => GameManager);
            var successes = Record<MinigameSuccessEvent>();
            var finishes = Record<FinishMinigameCommand>();
            var timers = Record<SetMinigameTimerCommand>();
            var goal = GameObject.Find("_GameSceneRoot/Field/Minigames/RunawayGoal_1").transform.position;
            MinigamePlay.WalkTo(goal);                                            // in Normal status the zone does nothing
            Assert.Empty(successes);

            MinigamePlay.TalkTo("Phantom");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Minigame, 5f), "minigame");
            var erik = MMTools.GetObject(ObjectType.Character, "Erik");
            var chase = erik.GetComponentsInChildren<BehaviorTree>().First(t => t.Group == 0);
            Engine.RunFrames(2);
            Assert.Equal(TaskStatus.Running, chase.ExecutionStatus);                // Erik's chase, with its 30 s timer
            Assert.Equal(30f, Assert.Single(timers).Time);
            Assert.True(erik.GetComponent<PolyNav.PolyNavAgent>().hasPath);

            MinigamePlay.WalkTo(goal);
            Assert.Single(successes);
            MinigamePlay.TalkToTheEnd();
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 3f), "back to normal");
            Assert.Single(finishes);
        }
    }
}
