/*
 * Each test plays one minigame screen through the game's own input paths. It fetches the screen's
 * container and starts recording the commands, events and sound names it checks, then starts the
 * minigame by talking to a character. Next it feeds taps, EasyTouch gestures or drags and advances
 * time with Run. The assertions check positions, fill amounts, alpha and interactability at fixed
 * moments, so every Run duration is tied to a screen's timing and must change with it. All tests
 * but the effect test finish through EndTheTalk; the effect test runs dialogue sequencer commands
 * with no minigame at all.
 */
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// Each minigame screen played as the user plays it: in a new game's Hall1910, the character the level's data places
    /// for it is talked to (Angel QTETap(2), Meg QTESwipe(1), Giry SecretDoorMinigame(1), Carlotta LetterMinigame(1),
    /// Buquet StoryTellerMinigame(1)), the screen gets taps, swipes, touches and drags, then the dialogue is continued.
    public class MinigameScreenTests : MinigameLevel
    {
        /// After the minigame: back in the conversation, continued to its end.
        void EndTheTalk()
        {
            // The finished minigame must hand control back to its conversation, so the status here
            // is Event; Minigame or Normal would mean the finish did not return to the dialogue.
            Assert.Equal(GameStatus.Event, GameManager.GameStatus);
            TalkToTheEnd();
            // The conversation's close takes time before the status returns, hence a 3 s budget
            // rather than an immediate check.
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 3f), "back to normal");
        }

        /// <summary>
        /// Paths in the tests are relative to this container. The view component stays findable
        /// while its container is hidden, as the letter test checks before its start.
        /// </summary>
        static Transform Screen<T>() where T : BaseUIView { return Object.FindObjectOfType<T>().uiContainer.transform; }

        /// <summary>
        /// The list is live and unfiltered. It collects both effect and UI sound names in publish
        /// order until the test ends, so call it before the action whose sounds are compared.
        /// </summary>
        static List<string> Sounds()
        {
            var sounds = new List<string>();
            uFrameKernel.EventAggregator.GetEvent<PlayEffectSoundCommand>().Subscribe(c => sounds.Add(c.SoundName));
            uFrameKernel.EventAggregator.GetEvent<PlayUIEffectSoundCommand>().Subscribe(c => sounds.Add(c.SoundName));
            return sounds;
        }

        [Fact]
        public void TapMinigameMovesTheButtonThroughItsPositionsThenFinishesAndRestoresTheStatus()
        {
            // Screen and recorders are set up before StartWith so nothing published while the
            // minigame opens is missed.
            var ui = Screen<TouchMinigameUIView>();
            var finishes = Record<FinishMinigameCommand>();
            var sounds = Sounds();
            StartWith("Angel");                                                           // QTETap(2)
            Assert.True(ui.gameObject.activeInHierarchy);
            var button = ui.Find("TapButton").GetComponent<Button>();
            var image = ui.Find("TargetImage").GetComponent<Image>();
            Assert.True(image.gameObject.activeSelf);                                   // the door (no art here)
            Assert.Equal(ui.Find("Positions/0").rectTransform().anchoredPosition, button.rectTransform().anchoredPosition);

            // Each tap moves the button on to the next Positions child; one second lets the move
            // settle before the position is compared.
            Tap(button.gameObject);
            Run(1f);
            Assert.Equal(ui.Find("Positions/1").rectTransform().anchoredPosition, button.rectTransform().anchoredPosition);
            Tap(button.gameObject);
            Run(1f);
            Assert.Equal(ui.Find("Positions/2").rectTransform().anchoredPosition, button.rectTransform().anchoredPosition);
            // After two taps the button only stands on the last position, which is not yet a
            // finish.
            Assert.Empty(finishes);
            Tap(button.gameObject);                                                      // the last position
            // One PaperFlip_03 per move and PaperCrumpled_01 for the final tap, in that order.
            Assert.Equal(new[] { "PaperFlip_03", "PaperFlip_03", "PaperCrumpled_01" }, sounds);
            // The finish command follows the last tap only after a delay of under two seconds.
            Run(2f);
            Assert.Single(finishes);
            Assert.False(ui.gameObject.activeSelf);
            EndTheTalk();

            // A success event ends it early.
            Publish(new StartMinigameCommand { MinigameCategory = MinigameCategory.Tap, MinigameNumber = 1 });
            // Publishing StartMinigameCommand directly reopens the Tap screen without any
            // conversation. The finishes recorder is shared, so its count goes from 1 to 2.
            Assert.True(ui.gameObject.activeSelf);
            Publish(new MinigameSuccessEvent());
            Run(2f);
            Assert.Equal(2, finishes.Count);
            Assert.False(ui.gameObject.activeSelf);
        }

        static Gesture Swipe(EasyTouch.SwipeDirection direction, float length, float time = 0.5f)
        {
            // Only the x distance (position minus a zero start), the duration and the direction
            // field vary, so each call can break exactly one of the screen's swipe conditions.
            return new Gesture { swipe = direction, startPosition = Vector2.zero, position = new Vector2(length, 0), actionTime = time };
        }

        [Fact]
        public void SwipeMinigameFillsTheGaugeOnlyForTheRightQuickSwipeThenMovesOnAndFinishes()
        {
            var ui = Screen<QTESwipeUIView>();
            var finishes = Record<FinishMinigameCommand>();
            var sounds = Sounds();
            StartWith("Meg");                                                          // QTESwipe(1)
            Assert.True(ui.gameObject.activeInHierarchy);
            // Player movement stays blocked for the whole swipe screen and is released only when
            // it finishes.
            Assert.True(Player.GetComponent<PlayerView>().BasePlayer.ForceBlockControl);
            var arrow = ui.Find("Arrow");
            var filled = arrow.Find("PnlArrow/ImageFilled").GetComponent<Image>();
            Assert.Equal(ui.Find("Positions/Right").rectTransform().anchoredPosition, arrow.rectTransform().anchoredPosition);

            // The gauge drains only while no touch is held, so a touch is down before the swipes
            // are measured.
            EasyTouch.RaiseTouchDown(new Gesture());
            EasyTouch.RaiseSwipe(Swipe(EasyTouch.SwipeDirection.Up, 350));             // wrong direction
            EasyTouch.RaiseSwipe(Swipe(EasyTouch.SwipeDirection.Right, 350, 2f));      // too slow
            // Both rejected swipes, one in the wrong direction and one taking 2 s, leave the gauge
            // empty.
            Assert.Equal(0f, filled.fillAmount);
            EasyTouch.RaiseSwipe(Swipe(EasyTouch.SwipeDirection.Right, 350));
            // A right swipe of 350 px in 0.5 s fills half the gauge.
            Assert.Equal(0.5f, filled.fillAmount, 3);
            EasyTouch.RaiseTouchUp(new Gesture());
            Run(1f);                                                                       // drains while not touching
            // After one second without a touch the fill has fallen from 0.5 to between 0.35 and
            // 0.45.
            Assert.InRange(filled.fillAmount, 0.35f, 0.45f);
            EasyTouch.RaiseTouchDown(new Gesture());
            EasyTouch.RaiseSwipe(Swipe(EasyTouch.SwipeDirection.Right, 700));
            // A 700 px swipe completes the step, and the step's one sound is played.
            Assert.Equal(new[] { "PaperFlip_03" }, sounds);
            EasyTouch.RaiseTouchUp(new Gesture());
            Run(1f);
            // The arrow takes the Up marker's position and rotation for the next step, and its
            // gauge starts again at zero.
            Assert.Equal(ui.Find("Positions/Up").rectTransform().anchoredPosition, arrow.rectTransform().anchoredPosition);
            Assert.Equal(ui.Find("Positions/Up").localRotation, arrow.localRotation);
            Assert.Equal(0f, filled.fillAmount);

            // One 800 px up swipe completes the second step; the finish comes a second later.
            EasyTouch.RaiseSwipe(Swipe(EasyTouch.SwipeDirection.Up, 800));
            Assert.Empty(finishes);
            Run(1f);
            Assert.Single(finishes);
            Assert.False(ui.gameObject.activeSelf);
            Assert.False(Player.GetComponent<PlayerView>().BasePlayer.ForceBlockControl);
            EndTheTalk();
        }

        [Fact]
        public void SecretDoorPlaysTheSequenceReplaysItAfterAMistakeAndFinishesWhenRepeated()
        {
            var ui = Screen<SecretDoorMinigameUIView>();
            var finishes = Record<FinishMinigameCommand>();
            var messages = Record<MinigameMessageCommand>();
            var sounds = Sounds();
            StartWith("Giry");                                                          // SecretDoorMinigame(1)
            Assert.True(ui.gameObject.activeInHierarchy);
            Assert.Equal(new Vector2(145f, 222f), ui.Find("Buttons").GetComponent<GridLayoutGroup>().cellSize);   // the mirror's grid
            // The door buttons stay hidden until the start popup is tapped.
            Assert.False(ui.Find("Buttons").gameObject.activeSelf);
            Button Door(int n) { return ui.Find("Buttons/" + n).GetComponent<Button>(); }

            Tap(ui.Find("StartPopup/Button").GetComponent<Button>().gameObject);
            Assert.True(ui.Find("Buttons").gameObject.activeSelf);
            // While the sequence plays, the doors cannot be tapped.
            Assert.False(Door(1).interactable);
            Run(2f);                                                                       // 1 s, then button 1 lights
            Assert.True(ui.Find("Buttons/1/Image").GetComponent<Image>().color.a > 0.5f);
            // By six seconds all three notes have sounded (one SecretDoorXylo each) and the doors
            // accept input.
            Run(4f);
            Assert.Equal(3, sounds.Count(s => s == "SecretDoorXylo"));
            Assert.True(Door(1).interactable);

            Tap(Door(1).gameObject);
            // Door 1 is right, door 4 is wrong. After one frame the fail message is sent and input
            // is locked again.
            Tap(Door(4).gameObject);                                                      // a mistake
            Engine.RunFrames(1);
            Assert.Equal("MinigameMsg_SecretDoor_Fail_1", messages.Last().Message);
            Assert.False(Door(1).interactable);
            // The 8.5 s covers the 2 s pause plus a full replay, which adds the same three notes
            // (3 becomes 6).
            Run(8.5f);                                                                     // replayed after 2 s
            Assert.Equal(6, sounds.Count(s => s == "SecretDoorXylo"));
            Assert.True(Door(1).interactable);

            // The correct order is 1, 5, 9; the clear message is sent on the last tap.
            foreach (var n in new[] { 1, 5, 9 }) Tap(Door(n).gameObject);
            Assert.Equal("MinigameMsg_SecretDoor_Clear_1", messages.Last().Message);
            // The finish arrives between 2.5 s and 3.5 s after the clear.
            Run(2.5f);
            Assert.Empty(finishes);
            Run(1f);
            Assert.Single(finishes);
            Assert.False(ui.gameObject.activeSelf);
            EndTheTalk();
        }

        [Fact]
        public void GenerateFxToTargetAttachesTrackedFxAndRefusesAOneShotWithoutALooper()
        {
            // The first argument becomes the child's name under the player. The boolean and the
            // number decide whether it starts active and the looper's delay, as the asserts below
            // show.
            DialogueManager.PlaySequence("GenerateFxToTarget(Aura, Fx_Loop, Character, Player, true, 0)");
            DialogueManager.PlaySequence("GenerateFxToTarget(Burst, Fx_Once, Character, Player, false, 1.5)");
            DialogueManager.PlaySequence("GenerateFxToTarget(Bad, Fx_OnceNoLooper, Character, Player, true, 1)");
            // The sequencer needs two frames to run all three commands.
            Engine.RunFrames(2);
            var player = Player.transform;
            Assert.True(player.Find("Aura").gameObject.activeSelf);
            var burst = player.Find("Burst");
            Assert.False(burst.gameObject.activeSelf);
            Assert.Equal(1.5f, burst.GetComponent<ParticleLooper>().loopDelay);
            // The third call leaves no object named Bad, neither under the player nor anywhere in
            // the scene.
            Assert.Null(player.Find("Bad"));
            Assert.Null(GameObject.Find("Bad"));                                            // destroyed

            Publish(new ClearFxCommand());                                                   // both were tracked
            // Destroyed objects disappear only after the frame ends, so one frame runs before the
            // lookups.
            Engine.RunFrames(1);
            Assert.Null(player.Find("Aura"));
            Assert.Null(player.Find("Burst"));
        }

        [Fact]
        public void ReadLetterRevealsTouchedKeywordsFailsOnAMissedBarRetriesSlowerAndFinishesWithTheFullText()
        {
            var ui = Screen<ReadLetterMinigameUIView>();
            var letter = ui.Find("PnlLetter");
            var game = letter.Find("PnlGame");
            var cursor = game.Find("Cursor").rectTransform();
            var overs = Record<MinigameOverEvent>();
            var successes = Record<MinigameSuccessEvent>();
            var finishes = Record<FinishMinigameCommand>();
            var sounds = Sounds();
            // The letter screen is hidden until its minigame starts.
            Assert.False(ui.gameObject.activeInHierarchy);                                  // out of sight until it starts
            StartWith("Carlotta");                                                          // LetterMinigame(1)
            Assert.True(ui.Find("PnlStartPopup").gameObject.activeSelf);
            Assert.False(letter.gameObject.activeSelf);
            // The layout: a bar over each cursive word (60 px wider), the others hidden; lines 5 to 8 hidden; keywords localised.
            var bar2 = game.Find("KeywordBars/Bar_2").rectTransform();
            Assert.Equal(new Vector2(100f, 20f), bar2.anchoredPosition);
            Assert.Equal(160f, bar2.GetWidth());
            Assert.False(game.Find("KeywordBars/Bar_3").gameObject.activeSelf);
            Assert.False(letter.Find("LetterImage/Line_5").gameObject.activeSelf || letter.Find("LetterImage/Line_8").gameObject.activeSelf);
            var keyword1 = game.Find("Keyword_1").GetComponent<TextMeshProUGUI>();
            // The keyword's text is set from its localised key when the screen opens.
            Assert.Equal("Letter 1 Keyword 1", keyword1.text);

            var start = ui.Find("PnlStartPopup/ButtonStart").GetComponent<Button>();
            // touchBar raises EasyTouch's over-UI event with an empty gesture, then runs two
            // frames so the screen reacts before the next assert.
            System.Action touchBar = () => { EasyTouch.RaiseOverUIElement(new Gesture()); Engine.RunFrames(2); };
            Tap(start.gameObject);
            Run(1f);
            // After one second the cursor is still at its start x of -325, held by the countdown.
            Assert.Equal(-325f, cursor.anchoredPosition.x);                                // the 3-2-1 countdown first
            // Waiting until the cursor passes x -40 puts it over the first bar.
            Assert.True(RunUntil(() => cursor.anchoredPosition.x > -40f, 5f));              // over the first bar
            touchBar();
            Assert.Equal(new[] { "PaperFlip_03" }, sounds);
            Run(2f);
            // Two seconds after the touch, the first keyword is fully revealed.
            Assert.Equal(1f, keyword1.alpha, 2);
            // The second bar passes untouched: fail, the over message, then the letter resets to its start popup.
            Assert.True(RunUntil(() => overs.Count > 0, 10f));
            // The over event carries this letter's message key.
            Assert.Equal("MinigameMsg_ReadLetter_1", overs[0].MinigameMessageKey);
            Assert.True(RunUntil(() => ui.Find("PnlStartPopup").gameObject.activeSelf, 10f));
            Engine.RunFrames(2);
            // A failure undoes the reveal, so the keyword is hidden again on retry.
            Assert.Equal(0f, keyword1.alpha, 2);

            // The retry runs slower (7% per failure).
            Tap(start.gameObject);
            // The cursor leaving -325 marks the end of the retry's countdown; x0 is the speed
            // sample's start.
            Assert.True(RunUntil(() => cursor.anchoredPosition.x > -325f, 5f));
            float x0 = cursor.anchoredPosition.x;
            Run(0.4f);
            // The speed is the distance over 0.4 s. For example, 178 px gives 445 px/s, inside the
            // accepted range.
            Assert.InRange((cursor.anchoredPosition.x - x0) / 0.4f, 430f, 460f);
            Assert.True(RunUntil(() => cursor.anchoredPosition.x > -40f, 5f));
            touchBar();
            // The second bar lies on the line at y 20, so the cursor must reach that line and pass
            // x 60 before the touch.
            Assert.True(RunUntil(() => cursor.anchoredPosition.y == 20f && cursor.anchoredPosition.x > 60f, 5f));
            touchBar();
            Assert.True(RunUntil(() => successes.Count > 0, 10f));
            // The successful retry raises no second over event.
            Assert.Single(overs);
            Run(4f);                                                                        // the full text fades in
            Assert.Equal(1f, letter.Find("FullText").GetComponent<TextMeshProUGUI>().alpha, 2);
            var close = letter.Find("CloseButton").GetComponent<Button>();
            // The close button is interactable once the full text is shown.
            Assert.True(close.interactable);
            Tap(close.gameObject);
            Run(2f);
            // The finish comes within two seconds of closing.
            Assert.Single(finishes);
            Assert.False(ui.gameObject.activeSelf);
            EndTheTalk();
        }

        [Fact]
        public void StoryTellerSnapsCardsDroppedInOrderResetsAfterAWrongSlotAndFinishesWhenAllArePlaced()
        {
            var view = Object.FindObjectOfType<StoryTellerMinigameUIView>();
            var ui = view.uiContainer.transform;
            var finishes = Record<FinishMinigameCommand>();
            var messages = Record<MinigameMessageCommand>();
            var sounds = Sounds();
            StartWith("Buquet");                                                          // StoryTellerMinigame(1)
            // Player control is blocked during the board and released by its finish.
            var blocked = Player.GetComponent<PlayerView>().BasePlayer;
            Assert.True(blocked.ForceBlockControl);
            Assert.True(ui.Find("StartGuide").gameObject.activeSelf);
            Transform Card(int n) { return ui.Find("GridContainer/ImageGrid/" + n); }
            Transform Board(string name) { return ui.Find("GridContainer/AnswerGrid/" + name); }
            // Level 1 uses three cards and three board slots; the fourth card and slot L3 stay
            // hidden.
            Assert.True(Card(3).gameObject.activeSelf && !Card(4).gameObject.activeSelf);     // three pictures
            Assert.True(Board("A3").gameObject.activeSelf && !Board("L3").gameObject.activeSelf);

            Tap(ui.Find("StartGuide/ButtonStart").GetComponent<Button>().gameObject);
            Run(0.2f);
            // Drops are given in screen pixels, so the board slot's world position is converted
            // through the UI camera.
            var camera = GameObject.Find("UICamera").GetComponent<Camera>();
            // The user drags a card with a finger onto a target (EasyTouch's drag gestures, which the card's QuickDrag passes on).
            System.Action<Transform, Vector3> drag = (card, target) =>
            {
                // The same gesture is used for start, drag and end, so the card goes straight from
                // its place to the target point.
                var gesture = new Gesture { pickedUIElement = card.gameObject, position = camera.WorldToScreenPoint(target) };
                EasyTouch.RaiseDragStart(gesture); EasyTouch.RaiseDrag(gesture); EasyTouch.RaiseDragEnd(gesture);
            };
            var start2 = Card(2).position;
            drag(Card(2), Board("A1").position);                                               // out of order, on a slot
            // A card dropped out of order returns to where it started, with the crumpled sound and
            // the story-teller message.
            Assert.Equal(start2, Card(2).position);
            Assert.Equal(new[] { "PaperCrumpled_01" }, sounds);
            Assert.Equal("MinigameMsg_StoryTeller_1", messages.Last().Message);
            // 3.2 s lets the reset and its fade finish before the next drag.
            Run(3.2f);                                                                          // reset behind a fade
            // Dropped 3 world units above A1, the card misses the slot: no sound is added.
            drag(Card(1), Board("A1").position + new Vector3(0f, 3f, 0f));                     // dropped off the slots
            Assert.Single(sounds);

            drag(Card(1), Board("A1").position);
            // A card that fits snaps exactly onto its slot, and its QuickDrag is turned off so it
            // cannot be dragged again.
            Assert.Equal(Board("A1").position, Card(1).position);
            Assert.False(Card(1).GetComponent<QuickDrag>().enabled);
            Assert.Equal("PaperFlip_03", sounds.Last());
            Run(0.6f);
            // After 0.6 s the next slot, A2, is lit and A3 is still dark: the board lights only
            // one slot ahead.
            Assert.Equal(1f, Board("A2").GetComponent<Image>().color.a, 2);                    // the board lights up to the next slot
            Assert.Equal(0f, Board("A3").GetComponent<Image>().color.a, 2);
            drag(Card(2), Board("A2").position);
            drag(Card(3), Board("A3").position);
            Assert.Empty(finishes);
            // Placing the last card starts a delay of under three seconds before the finish.
            Run(3f);
            Assert.Single(finishes);
            Assert.False(ui.gameObject.activeSelf);
            Assert.False(blocked.ForceBlockControl);
            EndTheTalk();
        }
    }
}
