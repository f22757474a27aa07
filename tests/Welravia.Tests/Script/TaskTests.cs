using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Welravia;
using Xunit;

namespace Welravia.Tests
{
    public class TaskTests : GameTest
    {
        // A tree holding the given tasks, started by the player loop on the next frame.
        static BehaviorTree Tree(params Task[] tasks)
        {
            var tree = new GameObject("Tree").AddComponent<BehaviorTree>();
            foreach (var t in tasks) tree.AddTask(t);
            return tree;
        }

        // JOBS 28.12
        [Fact]
        public void SetFellowNameWritesTheCurrentQuestFieldAndFailsWithoutQuestOrName()
        {
            var noQuest = Tree(new SetFellowName { fellowName = "Erik" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, noQuest.ExecutionStatus);

            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            var noName = Tree(new SetFellowName { fellowName = "" });
            var tree = Tree(new SetFellowName { fellowName = "Erik" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, noName.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal("Erik", DialogueLua.GetQuestField("Quest_1", "LastFellowName").AsString);

            Tree(new RemoveFellowName());
            Run(0.1f);
            Assert.True(string.IsNullOrEmpty(DialogueLua.GetQuestField("Quest_1", "LastFellowName").AsString));
        }

        // JOBS 28.3
        [Fact]
        public void CameraFadeTasksStayRunningUntilTheFilterCallback()
        {
            var fx = Camera.main.GetComponent<CameraFxControllerVC>();
            var tree = Tree(new CameraFxFadeOut { duration = 1f }, new CameraFxFadeIn { duration = 1f });
            Run(0.5f);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Assert.True(fx.colorFilterFull_active);
            Run(1f);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Run(1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.False(fx.colorFilterFull_active);
        }

        // JOBS 28.10
        [Fact]
        public void CheckGameStatusSucceedsOnlyOnTheCurrentStatus()
        {
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            var unset = Tree(new CheckGameStatus());
            var wrong = Tree(new CheckGameStatus { gameStatus = GameStatus.Ending });
            var right = Tree(new CheckGameStatus { gameStatus = GameStatus.Popup });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, unset.ExecutionStatus);
            Assert.Equal(TaskStatus.Failure, wrong.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, right.ExecutionStatus);
        }
    }
}
