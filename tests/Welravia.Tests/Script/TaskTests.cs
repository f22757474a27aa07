using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic.UnityTransform;
using System.Collections.Generic;
using System.Linq;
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
    /// The game's own tasks, each run by a tree on what the new game's Hall1910 holds (MinigameLevel): the tree assets
    /// are the game's prefabs, absent here, so a test adds the tree to the level object that would hold it; trees the
    /// host does hold (Erik's run-away) are reached by playing.
    public class TaskTests : MinigameLevel
    {
        static GameObject Erik { get { return Field("Characters/Erik"); } }
        static GameObject Raoul { get { return Field("Characters/Raoul"); } }
        static GameObject MusicBox { get { return Field("Items/Music_Box"); } }
        static GameObject EventTile { get { return Field("EventTiles/Tile_FoyerStairs"); } }

        /// The HUD's pause button: a UI object, outside iso space and without a navigation agent.
        static GameObject PauseButton { get { return GameObject.Find(LevelUITest.Hud + "ButtonPause"); } }

        [Fact]
        public void SetFellowNameWritesTheCurrentQuestFieldAndFailsWithoutQuestOrName()
        {
            // The new game runs Quest_1; the fellow is Erik, whose trees remember him.
            var noName = Tree(Erik, new SetFellowName { fellowName = "" });
            var tree = Tree(Erik, new SetFellowName { fellowName = "Erik" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, noName.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal("Erik", DialogueLua.GetQuestField("Quest_1", "LastFellowName").AsString);

            Tree(Erik, new RemoveFellowName());
            Run(0.1f);
            Assert.True(string.IsNullOrEmpty(DialogueLua.GetQuestField("Quest_1", "LastFellowName").AsString));

            // A level is only played under a quest (QuestService sets CurQuestMainName): cleared here to stand for none.
            DialogueLua.SetVariable("CurQuestMainName", "");
            var noQuest = Tree(Erik, new SetFellowName { fellowName = "Erik" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, noQuest.ExecutionStatus);
        }

        [Fact]
        public void CameraFadeTasksStayRunningUntilTheFilterCallback()
        {
            var fx = Camera.main.GetComponent<CameraFxControllerVC>();
            var tree = Tree(EventTile, new CameraFxFadeOut { duration = 1f }, new CameraFxFadeIn { duration = 1f });
            Run(0.5f);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Assert.True(fx.colorFilterFull_active);
            Run(1f);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Run(1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.False(fx.colorFilterFull_active);
        }

        [Fact]
        public void CheckGameStatusSucceedsOnlyOnTheCurrentStatus()
        {
            Tap(PauseButton);   // the pause popup opens: Popup status
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Popup, 2f), "no pause popup");
            var unset = Tree(Player, new CheckGameStatus());
            var wrong = Tree(Player, new CheckGameStatus { gameStatus = GameStatus.Ending });
            var right = Tree(Player, new CheckGameStatus { gameStatus = GameStatus.Popup });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, unset.ExecutionStatus);
            Assert.Equal(TaskStatus.Failure, wrong.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, right.ExecutionStatus);
        }

        [Fact]
        public void MinigameTasksStartTheGameAndWaitForItsResult()
        {
            // StartMiniGame on the Phantom, who starts minigames. The category is the run-away's: the task gives no minigame
            // number, which the level's other minigame screens would look their level up by.
            var starts = Record<StartMinigameCommand>();
            var clears = Record<AnalyticsMinigameClearEvent>();
            var goal = new SharedInt { Value = 5 };
            var tree = Tree(Field("Characters/Phantom"), new StartMiniGame { goal = goal, timer = 10f, gameCategory = MinigameCategory.Runaway });
            Run(0.5f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            var start = Assert.Single(starts);
            Assert.Equal(5, start.Goal);
            Assert.Equal(10f, start.Timer);
            Assert.Equal(MinigameCategory.Runaway, start.MinigameCategory);
            Assert.Equal(0, goal.Value);   // zeroed when the behaviour completes
            Assert.Equal(GameStatus.Normal, GameManager.GameStatus);   // number 0 starts no run-away
            var screen = Object.FindObjectOfType<MinigameUIView>();                 // its goal counts up to the start's goal
            MinigameUIView.CallbackBetweenFade = () => { };
            screen.GoalCountUp(4);
            Assert.NotNull(MinigameUIView.CallbackBetweenFade);
            screen.GoalCountUp();
            Assert.Null(MinigameUIView.CallbackBetweenFade);                        // cleared by the success

            // MinigameState ends Erik's run-away tree: running while the run-away #1 the Phantom starts is played, a
            // success once the player reaches its goal.
            StartWith("Phantom");
            var chase = Erik.GetComponentsInChildren<BehaviorTree>().First(t => t.Group == 0);
            Run(0.5f);
            Assert.Equal(TaskStatus.Running, chase.ExecutionStatus);
            Assert.Equal(false, chase.GetVariable("minigameResult").GetValue());
            WalkTo(Iso(Field("Minigames/RunawayGoal_1")));
            Assert.Equal(TaskStatus.Success, chase.ExecutionStatus);
            Assert.Equal(true, chase.GetVariable("minigameResult").GetValue());
            Assert.Single(clears);
        }

        // A run-away whose time runs out fails Erik's tree (its MinigameState takes the time-out's game over).
        [Fact]
        public void MinigameStateFailsTheTreeOnGameOver()
        {
            StartWith("Phantom");
            var chase = Erik.GetComponentsInChildren<BehaviorTree>().First(t => t.Group == 0);
            Run(0.5f);
            Assert.Equal(TaskStatus.Running, chase.ExecutionStatus);
            Assert.True(RunUntil(() => chase.ExecutionStatus != TaskStatus.Running, 35f), "no time-out");
            Assert.Equal(TaskStatus.Failure, chase.ExecutionStatus);
        }

        [Fact]
        public void IsoTasksTeleportThenLerpToTheDestination()
        {
            var iso = Raoul.GetComponent<IsoTransform>();
            var tree = Tree(Raoul, new SetIsoPosition { isoPos = new Vector3(1, 0, 1) },
                new MoveToPosition { destination = new Vector3(3, 0, 1), characterSpeed = 2f });
            Run(0.5f);
            Assert.Equal(TaskStatus.Running, tree.ExecutionStatus);
            Assert.InRange(iso.Position.x, 1.5f, 2.5f);
            Run(1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(new Vector3(3, 0, 1), iso.Position);

            var noIso = Tree(PauseButton, new SetIsoPosition { isoPos = Vector3.one });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, noIso.ExecutionStatus);
        }

        [Fact]
        public void RandomPositionStaysInsideTheBoundaryOrAtTheGivenPoint()
        {
            var inBox = new SharedVector3();
            var atPoint = new SharedVector3();
            var spread = new SharedVector3();
            var tree = Tree(Erik,
                new GetRandomPosition { basePosition = GetRandomPosition.BasePosition.useBoundary, boundary = new Rect(2, 4, 1, 1), result = inBox },
                new GetRandomPosition { basePosition = GetRandomPosition.BasePosition.useSpecificPosition, specificPosition = new Vector3(7, 0, 8), result = atPoint },
                new GetRandomPosition { basePosition = GetRandomPosition.BasePosition.useSpecificPosition, specificPosition = new Vector3(7, 0, 8), variance = 1f, result = spread });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.InRange(inBox.Value.x, 2f, 3f);
            Assert.InRange(inBox.Value.z, 4f, 5f);
            Assert.Equal(new Vector3(7, 0, 8), atPoint.Value);
            // A variance spreads the point on the ground (x, z), never into height.
            Assert.Equal(0f, spread.Value.y);
            Assert.InRange(spread.Value.x, 7f, 8f);
            Assert.InRange(spread.Value.z, 8f, 9f);
        }

        [Fact]
        public void ChildTasksListTheChildrenAndCountTheActiveOnes()
        {
            // The portal, locked in a new game: its name label and its sprite are hidden.
            var portal = Field("Portals/Portal_X_Front1910");
            var children = portal.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
            Assert.False(portal.transform.Find("NameUI").gameObject.activeSelf || portal.transform.Find("Sprite").gameObject.activeSelf);
            var list = new SharedGameObjectList { Value = new List<GameObject>() };
            var count = new SharedInt();
            Tree(portal, new GetChildObjectList { result = list }, new GetActiveChildCount { result = count });
            Run(0.1f);
            Assert.Equal(children, list.Value);
            Assert.Contains(portal.transform.Find("NameUI").gameObject, list.Value);
            Assert.Equal(children.Count - 2, count.Value);
        }

        // The area lies on the ground (iso x, z): Erik (3, 0, 3) and Raoul (5, 0, 5) are in it, the music box
        // (-3, 0, 3) is not, the pause button has no IsoTransform.
        [Fact]
        public void AreaFilterKeepsTheObjectsStandingInTheArea()
        {
            var list = new SharedGameObjectList { Value = new List<GameObject> { Erik, MusicBox, Raoul, PauseButton } };
            Tree(Erik, new FilterObjectListByArea { objectList = list, filterArea = new Rect(2, 2, 4, 4) });
            Run(0.1f);
            Assert.Equal(new[] { Erik, Raoul }, list.Value);
        }

        [Fact]
        public void QuestConditionalsFollowTheQuestLog()
        {
            // On the event tile, whose event follows Quest_1: before and after the user talks to Erik (Quest_1_1).
            var inactive = Tree(EventTile, new IsQuestActive { questName = "Quest_1" });
            var entryOpen = Tree(EventTile, new IsQuestEntrySuccess { questName = "Quest_1", questEntry = 1 });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, inactive.ExecutionStatus);
            Assert.Equal(TaskStatus.Failure, entryOpen.ExecutionStatus);
            TalkTo("Erik");
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 5f));
            var active = Tree(EventTile, new IsQuestActive { questName = "Quest_1" });
            var entryDone = Tree(EventTile, new IsQuestEntrySuccess { questName = "Quest_1", questEntry = 1 });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, active.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, entryDone.ExecutionStatus);

            // Each conditional also writes its answer into the variable that its tree links to the result.
            foreach (var (conditional, answer) in new (BehaviorDesigner.Runtime.Tasks.Task, bool)[] {
                (new IsQuestActive { questName = "Quest_1", result = LinkedResult() }, true),
                (new IsQuestEntrySuccess { questName = "Quest_1", questEntry = 1, result = LinkedResult() }, true),
                (new IsQuestEntryActive { questName = "Quest_1", questEntry = 2, result = LinkedResult() }, false),
                (new IsQuestSuccess { questName = "Quest_1", result = LinkedResult() }, false) })
            {
                var linked = Tree(EventTile, conditional);
                linked.SetVariable("result", new SharedBool { Value = !answer });
                Run(0.1f);
                Assert.Equal(answer, ((SharedBool)linked.GetVariable("result")).Value);
            }
        }

        static SharedBool LinkedResult() { return new SharedBool { Name = "result", IsShared = true }; }

        [Fact]
        public void SetActiveAllHidesTheListAndDestroySelfRemovesTheObject()
        {
            // The event tile's tree hides the quest's NPCs; the music box's own tree removes it.
            var erik = Erik;
            var raoul = Raoul;
            var hide = Tree(EventTile, new SetActiveAll { targetList = new List<GameObject> { erik, raoul }, active = false });
            var doomed = MusicBox;
            Tree(doomed, new DestroySelf());
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, hide.ExecutionStatus);
            Assert.False(erik.activeSelf || raoul.activeSelf);
            Assert.True(doomed == null);
        }

        [Fact]
        public void SpriteTasksTintAndHideTheIcon()
        {
            // The music box's sprite is tinted; it holds no collider of its own (its trigger box is a child), so
            // SetIconStatus fails on it.
            var tint = Tree(MusicBox, new SetSpriteColor { color = Color.red });
            var bare = Tree(MusicBox, new SetIconStatus { active = false });
            // An icon with its sprite and its collider on one object: nothing the level or the code names holds one, so
            // it stays the test's own.
            var icon = new GameObject("Icon");
            var sprite = icon.AddComponent<SpriteRenderer>();
            var box = icon.AddComponent<BoxCollider2D>();
            var tree = Tree(icon, new SetIconStatus { active = false });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tint.ExecutionStatus);
            Assert.Equal(Color.red, MusicBox.GetComponent<SpriteRenderer>().color);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.False(sprite.enabled || box.enabled);
            Assert.Equal(TaskStatus.Failure, bare.ExecutionStatus);
        }

        [Fact]
        public void TreesActivateChildTreesAndSendEventsToTheParent()
        {
            // Erik's tree waits for an event that a tree on his body sends up.
            var erik = Erik;
            var waiting = Tree(erik, new HasReceivedEvent { eventName = "Open" });
            Run(0.1f);
            Tree(erik.transform.Find("Body").gameObject, new SendEventToParent { eventName = "Open" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, waiting.ExecutionStatus);

            // Switched-off trees on two of Erik's children, in group 0 and group 1; his own tree activates group 0's.
            var off = erik.transform.Find("CustomSetting").gameObject;
            var group0 = Tree(off, new DestroySelf());
            group0.enabled = false;
            var other = erik.transform.Find("BarkUI").gameObject;
            var group1 = Tree(other, new DestroySelf());
            group1.enabled = false;
            group1.Group = 1;
            Run(0.1f);
            Assert.True(off != null);
            Tree(erik, new ActivateAllChildBehaviorTree());
            Run(0.2f);
            Assert.True(off == null);
            Assert.True(other != null);
        }

        [Fact]
        public void RectTransformTaskMovesToTheCursorXAndTargetY()
        {
            // The read-the-letter minigame's cursor, shown once Carlotta starts it and its start button is tapped (the
            // cursor waits for the countdown).
            StartWith("Carlotta");
            Tap("_GameSceneRoot/GameUICanvas/ReadLetterMinigameUI/UIContainer/PnlStartPopup/ButtonStart");
            var ui = GameObject.Find("_GameSceneRoot/GameUICanvas/ReadLetterMinigameUI/UIContainer/PnlLetter/PnlGame/Cursor");
            var tree = Tree(ui, new SetRectTransformLocalPosition { targetPosition = new Vector3(1, 2, 3), cursorPositionX = 5f });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(new Vector3(5, 2, 0), ui.transform.localPosition);
        }

        [Fact]
        public void ButtonHoldFillsWhileHeldAndSucceedsAfterTheTime()
        {
            var button = new GameObject("Hold").AddComponent<Button>();
            var fill = new GameObject("Fill").AddComponent<Image>();
            fill.fillAmount = 0f;
            // A hold button with its fill image: nothing the level or the code names holds one, so both stay the test's
            // own, and the tree sits on the button.
            var tree = Tree(button.gameObject, new ButtonHold { buttonObject = button.gameObject, time = 1f, filledImage = fill.gameObject });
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

        [Fact]
        public void AgentTasksChangeSpeedAndSlowingDistanceAndFailWithoutAgent()
        {
            var raoul = Raoul;
            var agent = raoul.GetComponent<PolyNavAgent>();
            var tree = Tree(raoul, new ChangeMoveSpeed { target = raoul, speed = 7f }, new SetSlowingDistance { slowingDistance = 0.25f });
            var noAgent = Tree(PauseButton, new SetSlowingDistance { slowingDistance = 0.25f });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal(7f, agent.maxSpeed);
            Assert.Equal(0.25f, agent.slowingDistance);
            Assert.Equal(TaskStatus.Failure, noAgent.ExecutionStatus);
        }

        [Fact]
        public void ChildParticleTasksPlayAndHideTheDirectChildren()
        {
            // The player's effects: the dust and the buff burst (with its sound), hidden at rest.
            var holder = Player.transform.Find("RunningFxController").gameObject;
            var fxs = holder.GetComponentsInChildren<ParticleSystem>(true);
            Assert.Equal(2, fxs.Length);
            Assert.DoesNotContain(fxs, ps => ps.gameObject.activeSelf);
            var sound = holder.transform.Find("BuffFx").GetComponent<AudioSource>();
            var on = Tree(Player, new ActivateChildParticleFx { target = holder });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, on.ExecutionStatus);
            Assert.All(fxs, ps => Assert.True(ps.gameObject.activeSelf && ps.isPlaying));
            Assert.Single(sound.playedClips);
            Tree(Player, new DeactivateChildParticleFx { target = holder });
            Run(0.1f);
            Assert.All(fxs, ps => Assert.False(ps.gameObject.activeSelf || ps.isEmitting));
            var none = Tree(Player, new ActivateChildParticleFx());
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, none.ExecutionStatus);
        }

        [Fact]
        public void CharacterTasksFailOnAMissingCharacterOrUnsetInput()
        {
            // Daroga has a spot in Hall1910 but Quest_1 does not place him; the player's body is the one to change.
            var missing = Tree(Player, new DestroyCharacter { objType = ObjectType.Character, objName = "Daroga" });
            var unset = Tree(Player, new ChangeCharacter { characterNameToLoad = "Erik" });
            var set = Tree(Player, new ChangeCharacter { target = Player.transform.Find("Body").gameObject, characterNameToLoad = "Erik" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Failure, missing.ExecutionStatus);
            Assert.Equal(TaskStatus.Failure, unset.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, set.ExecutionStatus);
        }

        [Fact]
        public void SortingLayerTaskSetsTheChildSkinnedRenderer()
        {
            var body = Player.transform.Find("Body").gameObject;      // the task sets the first skinned renderer under it
            var renderer = body.GetComponentInChildren<SkinnedMeshRenderer>();
            var tree = Tree(Player, new ChangeSortingLayer { target = body, sortingLayerName = "Front", sortingOrder = 4 });
            var noLayer = Tree(Player, new ChangeSortingLayer { target = body });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
            Assert.Equal("Front", renderer.sortingLayerName);
            Assert.Equal(4, renderer.sortingOrder);
            Assert.Equal(TaskStatus.Failure, noLayer.ExecutionStatus);
        }

        // A tree on Erik sends an event to Erik and Raoul; with includeSelf Erik's own tree gets it too, without it only
        // Raoul's.
        [Fact]
        public void SendEventToManyIncludesTheSenderOnlyWhenAsked()
        {
            var targets = new SharedGameObjectList { Value = new List<GameObject> { Erik, Raoul } };
            var erikWaits = Tree(Erik, new HasReceivedEvent { eventName = "Wave" });
            var raoulWaits = Tree(Raoul, new HasReceivedEvent { eventName = "Wave" });
            var erikSkips = Tree(Erik, new HasReceivedEvent { eventName = "Bow" });
            var raoulBows = Tree(Raoul, new HasReceivedEvent { eventName = "Bow" });
            Run(0.1f);
            Tree(Erik, new SendEventToMany { targets = targets, eventName = "Wave", includeSelf = true });
            Tree(Erik, new SendEventToMany { targets = targets, eventName = "Bow" });
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, erikWaits.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, raoulWaits.ExecutionStatus);
            Assert.NotEqual(TaskStatus.Success, erikSkips.ExecutionStatus);
            Assert.Equal(TaskStatus.Success, raoulBows.ExecutionStatus);
        }
    }
}
