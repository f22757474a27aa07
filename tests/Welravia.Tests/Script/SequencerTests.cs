/*
 * Plays the game's sequencer commands through DialogueManager.PlaySequence, advancing frames with
 * Run. Each test checks whether the sequence is still playing and what the commands changed: Lua
 * fields, game status, camera filters, effects, conversations and the commands they publish. Timed
 * commands are checked once inside their duration and once past it, so a command that ends early
 * or never ends fails the test. The first test uses the Dialogue System's "->Message" and
 * "@Message" syntax to show that a blocking command holds back the commands waiting on its
 * message.
 */
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class SequencerTests : GameTest
    {
        /// <summary>
        /// Returning the Sequencer lets a test poll IsPlaying to tell whether a command still holds
        /// the sequence.
        /// </summary>
        static Sequencer Play(string sequence) { return DialogueManager.PlaySequence(sequence); }

        /// <summary>
        /// Read from the main camera on each use; the filter tests inspect its active flags and
        /// materials.
        /// </summary>
        static CameraFxControllerVC Fx { get { return Camera.main.GetComponent<CameraFxControllerVC>(); } }

        [Fact]
        public void MinigameCommandWaitsForTheFinishCommandBeforeTheNextCommandRuns()
        {
            // The status is set to Event first, so the test can see StartMinigame switch it to
            // Minigame and the finish return it to Event.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            // SetObjectStatus waits for the message Done, which StartMinigame sends only when the
            // minigame finishes. Erik's status staying unchanged proves the wait.
            var seq = Play("StartMinigame()->Message(Done); SetObjectStatus(Character, Erik, 5)@Message(Done)");
            Run(1f);
            Assert.True(seq.IsPlaying);
            Assert.Equal(GameStatus.Minigame, GameManager.GameStatus);
            Assert.NotEqual(5, DialogueLua.GetActorField("Erik", "Status").AsInt);

            Publish(new FinishMinigameCommand());
            Run(0.2f);
            Assert.False(seq.IsPlaying);
            Assert.Equal(GameStatus.Event, GameManager.GameStatus);
            Assert.Equal(5, DialogueLua.GetActorField("Erik", "Status").AsInt);

            // QTETap publishes a StartMinigameCommand with the Tap category and the given number,
            // and keeps the sequence playing.
            var starts = Record<StartMinigameCommand>();
            var tap = Play("QTETap(3)");
            Run(0.2f);
            Assert.True(tap.IsPlaying);
            Assert.Equal(MinigameCategory.Tap, Assert.Single(starts).MinigameCategory);
            Assert.Equal(3, starts[0].MinigameNumber);
        }

        // A new game's level start runs the sequence of each sequence trigger whose Lua condition holds: the
        // foyer's opening turns the player to the stairs.
        [Fact]
        public void ANewGameLevelStartRunsItsSequenceTrigger()
        {
            PlayToLevel();
            var player = MMTools.GetObject(ObjectType.Character, "Player");
            Assert.Equal(ObjectDirection.LeftUp, player.GetComponentInChildren<Anima2dCharacterAutoAction>().GetDirection());
        }

        [Fact]
        public void ObjectStatusAndPlayerCharacterChangeOnlyWhenDifferent()
        {
            var changes = Record<SetPlayerCharacterCommand>();
            var seq = Play("SetObjectStatus(Character, Raoul, 3); SetCharacterStatus(Character, Erik, 4); ChangePlayer(Christine)");
            Run(0.2f);
            Assert.False(seq.IsPlaying);
            Assert.Equal(3, DialogueLua.GetActorField("Raoul", "Status").AsInt);
            Assert.Equal(4, DialogueLua.GetActorField("Erik", "Status").AsInt);
            // ChangePlayer(Christine) publishes nothing, since Christine is already the player
            // character.
            Assert.Empty(changes);
            Play("ChangePlayer(Raoul)");
            Run(0.2f);
            Assert.Equal(PlayableCharacter.Raoul, Assert.Single(changes).PlayerCharacter);
            // Once the Player actor's PlayerCharacter field names Raoul, a second
            // ChangePlayer(Raoul) publishes nothing more. The comparison goes by that Lua field.
            DialogueLua.SetActorField("Player", "PlayerCharacter", "Raoul");
            Play("ChangePlayer(Raoul)");
            Run(0.2f);
            Assert.Single(changes);
        }

        [Fact]
        public void FollowAndStopFollowPublishTheirCommands()
        {
            var follows = Record<FollowTargetCommand>();
            var stops = Record<StopFollowingCommand>();
            Play("FollowTarget(Erik, Player); StopFollow(Raoul)");
            Run(0.2f);
            // FollowTarget passes its two names through unchanged, as subject and target.
            Assert.Equal("Erik", Assert.Single(follows).SubjectNameInUnity);
            Assert.Equal("Player", follows[0].TargetNameInUnity);
            Assert.Single(stops);
        }

        [Fact]
        public void FadeOutAndScreenFiltersWaitForTheFilterAndClear()
        {
            // FadeOut holds the sequence for its one second: still playing at 0.5 s, done by 1.2
            // s. It leaves the full-screen filter on and black.
            var seq = Play("FadeOut(1)");
            Run(0.5f);
            Assert.True(seq.IsPlaying);
            Run(0.7f);
            Assert.False(seq.IsPlaying);
            Assert.True(Fx.colorFilterFull_active);
            Assert.Equal(Color.black, Fx.colorFilterFull_material.GetColor(CameraFxControllerVC.ShaderoMaterialProperty_Color));

            // FadeIn turns the full-screen filter off, and SetCornerFilter resolves its colour
            // name through ColorPalette.
            Play("FadeIn(0.5); SetCornerFilter(red, 0.5)");
            Run(1f);
            Assert.False(Fx.colorFilterFull_active);
            Assert.True(Fx.colorFilterCorner_active);
            Assert.Equal(ColorPalette.GetColor("red"), Fx.colorFilterCorner_material.GetColor(CameraFxControllerVC.ShaderoMaterialProperty_Color));
            // A colour name that does not resolve clears the corner filter instead, and the
            // command still ends.
            var clear = Play("SetCornerFilter(unknown, 0.5)");
            Run(1f);
            Assert.False(clear.IsPlaying);
            Assert.False(Fx.colorFilterCorner_active);
        }

        [Fact]
        public void FilterCommandsSetAndClearTheirScreenFilters()
        {
            // SetSepiaFilter takes no duration; the sequence still plays at 0.2 s because of the
            // two 0.5 s fades.
            var seq = Play("SetGrayscaleFilter(true, 0.5); SetSepiaFilter(true); SetFOWFilter(0.5, 0.5)");
            Run(0.2f);
            Assert.True(seq.IsPlaying);
            Run(0.6f);
            Assert.False(seq.IsPlaying);
            Assert.True(Fx.screenFilterGrayscale_active && Fx.screenFilterSepia_active && Fx.screenFilterFOW_active);
            // A fog value of 1 clears the fog-of-war filter, as false clears the other two.
            Play("SetGrayscaleFilter(false, 0.2); SetSepiaFilter(false); SetFOWFilter(1, 0.2)");
            Run(0.8f);
            Assert.False(Fx.screenFilterGrayscale_active || Fx.screenFilterSepia_active || Fx.screenFilterFOW_active);
        }

        [Fact]
        public void EventMusicIsRememberedOnTheQuestAndClearedAgain()
        {
            // SetEventMusic stores the music name on the current quest's LastEventMusicPlayPoint
            // field, so the current quest must be set first. ClearEventMusic empties that field
            // again.
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            var sets = Record<SetMusicCommand>();
            var seq = Play("SetEventMusic(Opera_Theme)");
            Assert.True(RunUntil(() => !seq.IsPlaying, 5f));
            Assert.Equal(SoundLayer.Event, Assert.Single(sets).SoundLayer);
            Assert.Equal("Opera_Theme", DialogueLua.GetQuestField("Quest_1", "LastEventMusicPlayPoint").AsString);
            var clear = Play("ClearEventMusic()");
            Assert.True(RunUntil(() => !clear.IsPlaying, 5f));
            Assert.True(string.IsNullOrEmpty(DialogueLua.GetQuestField("Quest_1", "LastEventMusicPlayPoint").AsString));
        }

        [Fact]
        public void SoundCommandsPublishTheirSoundCommands()
        {
            var sounds = Record<PlayEffectSoundCommand>();
            var volumes = Record<SetVolumeCommand>();
            // SetVolume's arguments are, in order, the channel, the volume and the duration.
            var seq = Play("PlayEffectSound(button); SetVolume(Music, 5, 1)");
            Run(0.2f);
            Assert.False(seq.IsPlaying);
            Assert.Equal("button", Assert.Single(sounds).SoundName);
            Assert.Equal("Music", Assert.Single(volumes).ChannelName);
            Assert.Equal(5f, volumes[0].Volume);
            Assert.Equal(1f, volumes[0].Duration);
        }

        [Fact]
        public void StartConversationStartsOnlyAValidConversation()
        {
            // Without CurQuestMainName set, Quest/Erik has no valid entry, so StartConversation
            // ends at once and starts nothing.
            var seq = Play("StartConversation(Quest/Erik)");
            Run(0.2f);
            Assert.False(seq.IsPlaying);
            Assert.False(DialogueManager.IsConversationActive);
            Play("StartConversation(Action/Erik)");
            Run(0.2f);
            Assert.True(DialogueManager.IsConversationActive);
        }

        [Fact]
        public void EndingGossipSetsTheLuaFlagAndRateAppWaitsForTheMainMenu()
        {
            var gossip = Record<ShowEndingGossipCommand>();
            var modals = Record<ShowModalPopupCommand>();
            // ShowEndingGossip sets the Lua flag and publishes at once. ShowRateAppPopup holds its
            // modal until the status changes to MainMenu.
            Play("ShowEndingGossip(); ShowRateAppPopup()");
            Run(0.2f);
            Assert.True(DialogueLua.GetVariable("CanEndingGossip").AsBool);
            Assert.Single(gossip);
            Assert.Empty(modals);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.MainMenu });
            Assert.True(RunUntil(() => modals.Count > 0, 3f));
        }

        [Fact]
        public void TestCommandQueuesFourMessagesInOrderAndTheTemplateStops()
        {
            var messages = Record<EnqueueGameMessageCommand>();
            // Test() queues four achievement messages in order, while Templetet() adds none and
            // ends.
            var seq = Play("Test(); Templetet()");
            Run(0.2f);
            Assert.False(seq.IsPlaying);
            Assert.Equal(new[] { "Hello", "Hello2", "Hello3", "Hello4" }, messages.ConvertAll(m => m.MessageInfo.Message).ToArray());
            Assert.All(messages, m => Assert.Equal(GameMessageType.Achievement, m.MessageInfo.MessageType));
        }

        [Fact]
        public void FxCommandsSpawnPlayStopAndClearANamedFx()
        {
            // The effect is created under FxRoot, named by the first argument, and stays inactive
            // until PlayFx.
            Play("GenerateFx(Spark, Fx_Spark, 1, 2, false, 0)");
            Run(0.2f);
            var fx = GameObject.Find("FxRoot").transform.Find("Spark");
            Assert.NotNull(fx);
            Assert.False(fx.gameObject.activeSelf);
            Assert.Equal(new Vector3(-1f, 1.5f, 2.99f), fx.position);
            Play("PlayFx(Spark)");
            Run(0.2f);
            Assert.True(fx.gameObject.activeSelf);
            Play("StopFx(Spark)");
            Run(0.2f);
            Assert.False(fx.gameObject.activeSelf);
            Play("ClearFx()");
            Run(0.2f);
            Assert.Null(GameObject.Find("FxRoot").transform.Find("Spark"));
        }

        [Fact]
        public void DialogueBoxCommandsPublishAndShowItemWaitsItsDuration()
        {
            var shakes = Record<ShakePortraitCommand>();
            var items = Record<ShowDialogueItemCommand>();
            Play("ShakePortrait(Christine, 1, 0, 5, 0.5); ShakePortrait(Erik, 1, 0, 5, 0.5)");
            Run(0.2f);
            // The speaker picks the target: Christine, the player character, maps to PC, and Erik
            // maps to NPC.
            Assert.Equal(new[] { ShakePortraitCommand.ShakeTarget.PC, ShakePortraitCommand.ShakeTarget.NPC }, shakes.ConvertAll(c => c.target).ToArray());

            // ShowDialogueItem publishes its command at once but holds the sequence for its
            // one-second duration.
            var seq = Play("ShowDialogueItem(Letter, 1)");
            Run(0.5f);
            Assert.True(seq.IsPlaying);
            Assert.Equal("Letter", Assert.Single(items).dialogueItemName);
            Run(0.7f);
            Assert.False(seq.IsPlaying);
        }

        [Fact]
        public void ContinueAdvancesTheDialogueOnlyOnceTheLineSequenceIsDone()
        {
            Run(1f);   // the intro's first second (its data load resets the Lua state)
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            Play("StartConversation(Quest/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Play("Continue()");                 // the first line's Delay(1) still runs: ignored
            Run(1.5f);
            Assert.True(DialogueManager.IsConversationActive);
            Play("Continue()");                 // to the reply
            Run(1.5f);
            Assert.True(DialogueManager.IsConversationActive);
            Play("Continue()");                 // past the last line
            Assert.True(RunUntil(() => !DialogueManager.IsConversationActive, 1f), "conversation did not end");
        }

        // Grayscale set again while its clear still fades keeps the filter on, and the clear's command still ends.
        [Fact]
        public void GrayscaleSetWhileItsClearStillFadesKeepsTheFilterAndEndsTheClear()
        {
            Play("SetGrayscaleFilter(true, 0.2)");
            Run(0.5f);
            // The clear starts after the 0.2 s set has finished, and the new set arrives 0.3 s
            // into the clear's one-second fade.
            var clear = Play("SetGrayscaleFilter(false, 1)");
            Run(0.3f);
            var set = Play("SetGrayscaleFilter(true, 0.3)");
            Run(2f);
            Assert.False(set.IsPlaying);
            Assert.False(clear.IsPlaying);
            Assert.True(Fx.screenFilterGrayscale_active);
            // A fade of 1 shows that the later set won over the interrupted clear, rather than
            // stopping at the clear's partial value.
            Assert.Equal(1f, Fx.screenFilterGrayscale_material.GetFloat("_Fade"));
        }
    }
}
