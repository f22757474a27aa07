using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using Host;
using BehaviorDesigner.Runtime.Tasks;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Welravia.Tests
{
    /// Sequencer commands and tasks that act on a started level (Level_Hall1910, the player at its entrance).
    public class LevelScriptTests : WorldLevel
    {

        /// The game started again on the same device and the level entered again.
        void Restart()
        {
            Boot.Start(DataDir);
            PlayToLevel();
        }

        static float PlayingTime { get { return DialogueLua.GetVariable("PlayingTime").AsFloat; } }

        static Sequencer Play(string sequence) { return DialogueManager.PlaySequence(sequence); }

        static GameObject Character(string name) { return MMTools.GetObject(ObjectType.Character, name); }

        static Vector3 EntranceIso { get { return Field("Entrances/Entrance_Hall1910").GetComponent<IsoTransform>().Position; } }

        [Fact]
        public void AppearPlacesACharacterThatCanBeTurnedMovedAndDestroyed()
        {
            // Daroga and BurningHead, whom Quest_1 does not place in the new game's level.
            DialogueLua.SetActorField("Daroga", "Status", 1);
            DialogueLua.SetActorField("BurningHead", "Status", 0);
            var seq = Play("Appear(Character, Daroga, Entrance, Entrance_Hall1910, false, 7); Appear(Character, BurningHead, Entrance, Entrance_Hall1910, false, 2)");
            Assert.True(RunUntil(() => !seq.IsPlaying, 3f));
            var daroga = Character("Daroga");
            Assert.NotNull(daroga);
            Assert.Null(Character("BurningHead"));   // status 0: not in the level
            Assert.Equal("Characters", daroga.transform.parent.name);
            Assert.Equal(EntranceIso, daroga.GetComponent<IsoTransform>().Position);
            Assert.Same(Character("Player"), Character("Christine"));   // the player character answers to "Player"
            Assert.Equal(ObjectDirection.RightDown, daroga.GetComponentInChildren<Anima2dCharacterAutoAction>().GetDirection());

            Character("Player").GetComponent<IsoTransform>().Position = EntranceIso + new Vector3(2, 0, 1);
            Play("SetCharacterPosition(Daroga, Player, 5)");
            Run(0.2f);
            Assert.Equal(EntranceIso + new Vector3(2, 0, 1), daroga.GetComponent<IsoTransform>().Position);
            Assert.Equal(ObjectDirection.RightUp, daroga.GetComponentInChildren<Anima2dCharacterAutoAction>().GetDirection());
            Play("SetCharacterDirection(Daroga, 3)");
            Run(0.2f);
            Assert.Equal(ObjectDirection.LeftUp, daroga.GetComponentInChildren<Anima2dCharacterAutoAction>().GetDirection());

            var destroy = Play("DestroyCharacter(Daroga, false)");
            Assert.True(RunUntil(() => !destroy.IsPlaying, 3f));
            Assert.Null(Character("Daroga"));
        }

        [Fact]
        public void ZoomScalesTheLevelCameraByTheRatio()
        {
            var cam = Camera.main;
            float size = cam.orthographicSize;
            var seq = Play("Zoom(2, 1)");
            Run(0.5f);
            Assert.True(seq.IsPlaying);
            Run(0.7f);
            Assert.False(seq.IsPlaying);
            Assert.Equal(size / 2, cam.orthographicSize, 3);
        }

        [Fact]
        public void ActivateBehaviorTreeEnablesTheTreesOfTheNamedObject()
        {
            var player = Character("Player");
            var tree = Tree(player, new DisablePlayerContol());
            tree.enabled = false;
            Run(0.1f);
            Assert.Equal(TaskStatus.Inactive, tree.ExecutionStatus);
            Play("ActivateBehaviorTree(Character, Player)");
            Run(0.2f);
            Assert.True(tree.enabled);
            Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        }

        [Fact]
        public void PlayerControlTasksBlockAndFreeThePlayer()
        {
            // Trees on the player, as an event's tree would hold them.
            var block = Tree(Character("Player"), new DisablePlayerContol());
            Run(0.1f);
            Assert.Equal(TaskStatus.Success, block.ExecutionStatus);
            Assert.True(MMTools.Player.BasePlayer.ForceBlockControl);
            Tree(Character("Player"), new EnablePlayerContol());
            Run(0.1f);
            Assert.False(MMTools.Player.BasePlayer.ForceBlockControl);
        }

        [Fact]
        public void ChangeLevelWaitsUntilTheNextLevelHasStarted()
        {
            var seq = Play("ChangeLevel(Front1910)");
            Run(0.5f);
            Assert.True(seq.IsPlaying);
            Assert.True(RunUntil(() => !seq.IsPlaying, 20f), "ChangeLevel did not stop");
            Assert.True(SceneManager.GetSceneByName("Level_Front1910").isLoaded);
            Assert.False(SceneManager.GetSceneByName("Level_Hall1910").isLoaded);
        }

        // GoToMainMenu() wipes the progress and leaves the level it was played in for the main menu.
        [Fact]
        public void GoToMainMenuWipesProgressAndReturnsToTheMainMenu()
        {
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            var transitions = Record<SceneTransitionCommand>();
            Play("GoToMainMenu()");
            Assert.True(RunUntil(Boot.IsMainMenuReached, 20f), "main menu not reached");
            var t = Assert.Single(transitions);
            Assert.Equal("Level_Hall1910", t.UnloadSceneName);
            Assert.Equal(LoadingType.BlackScreen, t.LoadingType);
            Assert.False(SceneManager.GetSceneByName("Level_Hall1910").isLoaded);
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_1"));
        }

        // Each session's clock starts once the intro has loaded the data: a save in the level adds the time
        // played so far, and after a restart the next save adds the new session's time to the saved total.
        [Fact]
        public void PlayingTimeAddsUpAcrossARestart()
        {
            Run(5f);
            Publish(new SaveAllDataCommand());
            var first = PlayingTime;
            Assert.InRange(first, 5f, Time.realtimeSinceStartup);

            Restart();
            Run(1f);
            Publish(new SaveAllDataCommand());
            Assert.InRange(PlayingTime - first, 1f, Time.realtimeSinceStartup);
        }

        // The save at a direction's end records the direction in progress, and the next start's load tracks it
        // again from its entry 0.
        [Fact]
        public void ADirectionInProgressIsTrackedAgainAfterARestart()
        {
            Play("StartEvent(Direction/Raoul)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "direction did not start");
            Assert.True(ConversationTests.TapThroughConversation(), "direction did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 2f));

            Restart();
            Assert.Equal("Direction_1_0", MMTools.ConversationManager.DirectionManager.CurDirectionInfo.FullName);
        }

        [Fact]
        public void PlayAnimationSetsTheTriggerAndItsEndTriggerAfterTheRecoverTime()
        {
            var front = Character("Player").GetComponentInChildren<Anima2dCharacterAutoAction>().transform.Find("Front").GetComponent<Animator>();
            var seq = Play("PlayAnimation(Player, Bow, 0.5, true)");
            Run(0.2f);
            Assert.True(seq.IsPlaying);
            Assert.True(front.GetBool("Bow"));
            Assert.False(front.GetBool("BowEnd"));
            Run(0.5f);
            Assert.False(seq.IsPlaying);
            Assert.True(front.GetBool("BowEnd"));

            Play("StopLoopAnimation(Player, Sit)");
            Run(0.1f);
            Assert.True(front.GetBool("SitEnd"));
        }

        // ChangeCameraTarget(Item, Music_Box, true) puts the camera on the music box and ends, so a line holding it can
        // be continued.
        [Fact]
        public void ChangeCameraTargetMovesTheCameraAndEnds()
        {
            var box = Field("Items/Music_Box").transform;
            var seq = Play("ChangeCameraTarget(Item, Music_Box, true)");
            Run(0.2f);
            Assert.False(seq.IsPlaying);
            Assert.Same(box, Camera.main.GetComponent<CameraMoveControllerVC>().Target);
        }

        // MoveItem without its optional duration puts the item at the target at once.
        [Fact]
        public void MoveItemWithoutADurationPutsTheItemAtTheTarget()
        {
            var seq = Play("MoveItem(Music_Box, Position_Erik)");
            Run(0.2f);
            Assert.False(seq.IsPlaying);
            Assert.Equal(new Vector3(3, 0, 3), Field("Items/Music_Box").GetComponent<IsoTransform>().Position);
        }
    }
}
