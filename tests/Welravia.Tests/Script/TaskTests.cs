using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic.UnityTransform;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PolyNav;
using Welravia;
using Xunit;

namespace Welravia.Tests
{
    public class TaskTests : GameTest
    {
        // A tree holding the given tasks, started by the player loop on the next frame.
        static BehaviorTree Tree(params Task[] tasks) { return Tree(new GameObject("Tree"), tasks); }

        static BehaviorTree Tree(GameObject go, params Task[] tasks)
        {
            var tree = go.AddComponent<BehaviorTree>();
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

        // JOBS 28.1
        [Fact]
        public void MinigameTasksStartTheGameAndWaitForItsResult()
        {
            var starts = Record<StartMinigameCommand>();
            var clears = Record<AnalyticsMinigameClearEvent>();
            var goal = new SharedInt { Value = 5 };
            var won = new SharedBool();
            var tree = Tree(new StartMiniGame { goal = goal, timer = 10f, gameCategory = MinigameCategory.Tap }, new MinigameState { minigameResult = won });
            Run(0.5f);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            var start = Assert.Single(starts);
            Assert.Equal(5, start.Goal);
            Assert.Equal(10f, start.Timer);
            Assert.Equal(MinigameCategory.Tap, start.MinigameCategory);
            Publish(new MinigameSuccessEvent());
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.True(won.Value);
            Assert.Single(clears);
            Assert.Equal(0, goal.Value);   // zeroed when the behaviour completes

            var lost = Tree(new MinigameState());
            Run(0.1f);
            Publish(new MinigameOverEvent());
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, lost.ExecutionStatus);
        }

        // JOBS 28.7
        [Fact]
        public void IsoTasksTeleportThenLerpToTheDestination()
        {
            var go = new GameObject("Walker");
            var iso = go.AddComponent<IsoTransform>();
            var tree = Tree(go, new SetIsoPosition { isoPos = new Vector3(1, 0, 1) },
                new MoveToPosition { destination = new Vector3(3, 0, 1), characterSpeed = 2f });
            Run(0.5f);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Assert.InRange(iso.Position.x, 1.5f, 2.5f);
            Run(1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(new Vector3(3, 0, 1), iso.Position);

            var noIso = Tree(new SetIsoPosition { isoPos = Vector3.one });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, noIso.ExecutionStatus);
        }

        // JOBS 28.8
        [Fact]
        public void RandomPositionStaysInsideTheBoundaryOrAtTheGivenPoint()
        {
            var go = new GameObject("Seeker");
            go.AddComponent<IsoTransform>();
            var inBox = new SharedVector3();
            var atPoint = new SharedVector3();
            var tree = Tree(go,
                new GetRandomPosition { basePosition = GetRandomPosition.BasePosition.useBoundary, boundary = new Rect(2, 4, 1, 1), result = inBox },
                new GetRandomPosition { basePosition = GetRandomPosition.BasePosition.useSpecificPosition, specificPosition = new Vector3(7, 0, 8), result = atPoint });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.InRange(inBox.Value.x, 2f, 3f);
            Assert.InRange(inBox.Value.z, 4f, 5f);
            Assert.Equal(new Vector3(7, 0, 8), atPoint.Value);
        }

        // JOBS 28.9
        [Fact]
        public void ChildTasksListTheChildrenAndCountTheActiveOnes()
        {
            var parent = new GameObject("Parent");
            for (int i = 0; i < 3; i++) new GameObject("C" + i).transform.SetParent(parent.transform);
            parent.transform.GetChild(1).gameObject.SetActive(false);
            var list = new SharedGameObjectList { Value = new List<GameObject>() };
            var count = new SharedInt();
            Tree(parent, new GetChildObjectList { result = list }, new GetActiveChildCount { result = count });
            Run(0.1f);
            Assert.Equal(new[] { "C0", "C1", "C2" }, list.Value.ConvertAll(g => g.name).ToArray());
            Assert.Equal(2, count.Value);
        }

        // JOBS 28.11
        [Fact]
        public void QuestConditionalsFollowTheQuestLog()
        {
            var inactive = Tree(new IsQuestActive { questName = "Quest_1" });
            var entryOpen = Tree(new IsQuestEntrySuccess { questName = "Quest_1", questEntry = 2 });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, inactive.ExecutionStatus);
            Assert.Equal(TaskStatus.Failure, entryOpen.ExecutionStatus);
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            QuestLog.SetQuestEntryState("Quest_1", 2, QuestState.Success);
            var active = Tree(new IsQuestActive { questName = "Quest_1" });
            var entryDone = Tree(new IsQuestEntrySuccess { questName = "Quest_1", questEntry = 2 });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, active.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, entryDone.ExecutionStatus);
        }

        // JOBS 28.13
        [Fact]
        public void SetActiveAllHidesTheListAndDestroySelfRemovesTheObject()
        {
            var a = new GameObject("A");
            var b = new GameObject("B");
            var hide = Tree(new SetActiveAll { targetList = new List<GameObject> { a, b }, active = false });
            var doomed = new GameObject("Doomed");
            Tree(doomed, new DestroySelf());
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, hide.ExecutionStatus);
            Assert.False(a.activeSelf || b.activeSelf);
            Assert.True(doomed == null);
        }

        // JOBS 28.14
        [Fact]
        public void SpriteTasksTintAndHideTheIcon()
        {
            var icon = new GameObject("Icon");
            var sprite = icon.AddComponent<SpriteRenderer>();
            var box = icon.AddComponent<BoxCollider2D>();
            var tree = Tree(icon, new SetSpriteColor { color = Color.red }, new SetIconStatus { active = false });
            var bare = Tree(new SetIconStatus { active = false });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(Color.red, sprite.color);
            Assert.False(sprite.enabled || box.enabled);
            Assert.Equal(TaskStatus.Failure, bare.ExecutionStatus);
        }

        // JOBS 28.16
        [Fact]
        public void TreesActivateChildTreesAndSendEventsToTheParent()
        {
            var parent = new GameObject("Parent");
            var waiting = Tree(parent, new HasReceivedEvent { eventName = "Open" });
            Run(0.1f);
            var child = new GameObject("Child");
            child.transform.SetParent(parent.transform);
            Tree(child, new SendEventToParent { eventName = "Open" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, waiting.ExecutionStatus);

            var root = new GameObject("Root");
            var off = new GameObject("Off");
            off.transform.SetParent(root.transform);
            var group0 = Tree(off, new DestroySelf());
            group0.enabled = false;
            var other = new GameObject("Other");
            other.transform.SetParent(root.transform);
            var group1 = Tree(other, new DestroySelf());
            group1.enabled = false;
            group1.Group = 1;
            Run(0.1f);
            Assert.True(off != null);
            Tree(root, new ActivateAllChildBehaviorTree());
            Run(0.2f);
            Assert.True(off == null);
            Assert.True(other != null);
        }

        // JOBS 28.18
        [Fact]
        public void RectTransformTaskMovesToTheCursorXAndTargetY()
        {
            var ui = new GameObject("Cursor");
            var tree = Tree(ui, new SetRectTransformLocalPosition { targetPosition = new Vector3(1, 2, 3), cursorPositionX = 5f });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(new Vector3(5, 2, 0), ui.transform.localPosition);
        }

        // JOBS 28.2
        [Fact]
        public void ButtonHoldFillsWhileHeldAndSucceedsAfterTheTime()
        {
            var button = new GameObject("Hold").AddComponent<Button>();
            var fill = new GameObject("Fill").AddComponent<Image>();
            fill.fillAmount = 0f;
            var tree = Tree(new ButtonHold { buttonObject = button.gameObject, time = 1f, filledImage = fill.gameObject });
            try
            {
                Run(0.5f);
                Assert.Equal(0f, fill.fillAmount);
                ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
                Run(0.5f);
                Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
                Assert.InRange(fill.fillAmount, 0.4f, 0.6f);
                ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
                Run(0.5f);
                Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
                ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
                Run(0.6f);
                Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
                Assert.Equal(0f, fill.fillAmount);   // reset at the end
            }
            finally { tree.DisableBehavior(); }   // ends the task's pointer streams before the objects go
        }

        // JOBS 28.6
        [Fact]
        public void AgentTasksChangeSpeedAndSlowingDistanceAndFailWithoutAgent()
        {
            var go = new GameObject("Walker");
            go.AddComponent<IsoTransform>();
            var agent = go.AddComponent<PolyNavAgent>();
            var tree = Tree(go, new ChangeMoveSpeed { target = go, speed = 7f }, new SetSlowingDistance { slowingDistance = 0.25f });
            var noAgent = Tree(new SetSlowingDistance { slowingDistance = 0.25f });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(7f, agent.maxSpeed);
            Assert.Equal(0.25f, agent.slowingDistance);
            Assert.Equal(TaskStatus.Failure, noAgent.ExecutionStatus);
        }

        // JOBS 28.15
        [Fact]
        public void ChildParticleTasksPlayAndHideTheDirectChildren()
        {
            var holder = new GameObject("Holder");
            var fxGo = new GameObject("Sparks");
            fxGo.transform.SetParent(holder.transform);
            var ps = fxGo.AddComponent<ParticleSystem>();
            fxGo.SetActive(false);
            var on = Tree(new ActivateChildParticleFx { target = holder });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, on.ExecutionStatus);
            Assert.True(fxGo.activeSelf);
            Assert.True(ps.isPlaying);
            Tree(new DeactivateChildParticleFx { target = holder });
            Run(0.1f);
            Assert.False(fxGo.activeSelf);
            Assert.False(ps.isEmitting);
            var none = Tree(new ActivateChildParticleFx());
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, none.ExecutionStatus);
        }

        // JOBS 28.4
        [Fact]
        public void CharacterTasksFailOnAMissingCharacterOrUnsetInput()
        {
            var missing = Tree(new DestroyCharacter { objType = ObjectType.Character, objName = "Erik" });
            var unset = Tree(new ChangeCharacter { characterNameToLoad = "Erik" });
            var set = Tree(new ChangeCharacter { target = new GameObject("Body"), characterNameToLoad = "Erik" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, missing.ExecutionStatus);
            Assert.Equal(TaskStatus.Failure, unset.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, set.ExecutionStatus);
        }

        // JOBS 28.5
        [Fact]
        public void SortingLayerTaskSetsTheChildSkinnedRenderer()
        {
            var body = new GameObject("Body");
            var mesh = new GameObject("Mesh");
            mesh.transform.SetParent(body.transform);
            var renderer = mesh.AddComponent<SkinnedMeshRenderer>();
            var tree = Tree(new ChangeSortingLayer { target = body, sortingLayerName = "Front", sortingOrder = 4 });
            var noLayer = Tree(new ChangeSortingLayer { target = body });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal("Front", renderer.sortingLayerName);
            Assert.Equal(4, renderer.sortingOrder);
            Assert.Equal(TaskStatus.Failure, noLayer.ExecutionStatus);
        }
    }
}
