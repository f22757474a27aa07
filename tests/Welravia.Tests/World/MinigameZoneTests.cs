using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// A new game in Hall1910: the Phantom (placed by the level's data) starts run-away #1, and its goal zone under
    /// Field/Minigames ends it.
    public class MinigameZoneTests : MinigameLevel
    {
        [Fact]
        public void TheRunawayStartedByThePhantomIsWonByWalkingIntoItsGoalZone()
        {
            var successes = Record<MinigameSuccessEvent>();
            var finishes = Record<FinishMinigameCommand>();
            var timers = Record<SetMinigameTimerCommand>();
            var goal = Iso(Field("Minigames/RunawayGoal_1"));
            WalkTo(goal);                                            // in Normal status the zone does nothing
            Assert.Empty(successes);

            StartWith("Phantom");
            var erik = MMTools.GetObject(ObjectType.Character, "Erik");
            var chase = erik.GetComponentsInChildren<BehaviorTree>().First(t => t.Group == 0);
            Assert.Equal(TaskStatus.Running, chase.ExecutionStatus);                // Erik's chase, with its 30 s timer
            Assert.Equal(30f, Assert.Single(timers).Time);
            Assert.True(erik.GetComponent<PolyNav.PolyNavAgent>().hasPath);

            WalkTo(goal);
            Assert.Single(successes);
            TalkToTheEnd();
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 3f), "back to normal");
            Assert.Single(finishes);
        }
    }
}
