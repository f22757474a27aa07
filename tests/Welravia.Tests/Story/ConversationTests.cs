using System.Collections.Generic;
using System.Linq;
using Host;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class ConversationTests : GameTest
    {
        // The shipped "Quest/Erik" conversation, played to its end by the player's taps, reaches
        // ConversationCallback's end handling: Start, then CompleteEvent, End, Save and PostEnd in order; the quest
        // entry is not the last, so the status goes EventEnd -> Normal and the "just completed" field is cleared. PostEnd
        // clears the stored conversation info while the unfinished quest stays tracked (entry number back to 0).
        [Fact]
        public void QuestConversationEndIsTurnedIntoGameEventsAndStatusReturnsToNormal()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            var states = new List<ConversationEventState>();
            uFrameKernel.EventAggregator.GetEvent<ConversationEvent>().Subscribe(e => states.Add(e.State));
            string justCompletedAtEventEnd = null;
            uFrameKernel.EventAggregator.GetEvent<GameStatusChangedEvent>().Where(e => e.Status == GameStatus.EventEnd)
                .Subscribe(_ => justCompletedAtEventEnd = DialogueLua.GetQuestField("Quest_1", "LastEventFullNameJustCompleted").AsString);

            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.Equal(GameStatus.Event, GameManager.GameStatus);

            Assert.True(TapThroughConversation(), "conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 2f), "status: " + GameManager.GameStatus);
            Assert.Equal(new[] { ConversationEventState.Start, ConversationEventState.CompleteEvent, ConversationEventState.End,
                ConversationEventState.Save, ConversationEventState.PostEnd }, states);
            Assert.Equal("Quest_1_1", justCompletedAtEventEnd);
            Assert.Equal("", DialogueLua.GetQuestField("Quest_1", "LastEventFullNameJustCompleted").AsString);
            Assert.Null(MMTools.ConversationManager.CurConversationInfo);
            Assert.Equal("Quest_1_0", MMTools.ConversationManager.QuestManager.CurQuestInfo.FullName);
        }

        // An event conversation whose only entry fails its Lua condition (CheckEventCondition: another
        // quest is current) is not offered and nothing starts; a plain Action conversation is offered from its first entry
        // after START and starts without an event type and without changing the game status.
        [Fact]
        public void OnlyConversationsWithAValidEntryStartAndPlainOnesKeepTheStatus()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            var status = GameManager.GameStatus;

            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Run(0.2f);
            Assert.False(DialogueManager.IsConversationActive);
            Assert.Null(MMTools.ConversationManager.CurConversationInfo);

            DialogueManager.PlaySequence("StartConversation(Action/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            var info = MMTools.ConversationManager.CurConversationInfo;
            Assert.Equal(ConversationType.Action, info.Type);
            Assert.Equal(1, info.StartDialogueEntryID);
            Assert.Null(info.EventDetailInfo);
            Assert.Equal(status, GameManager.GameStatus);
        }

        // The NPC line shows in the NPC panel with the speaker's name and portrait (Erik_1's GDE portrait sprite);
        // a tap before the line's sequence has finished does nothing; once it has, the skip icon shows and a tap moves on to
        // the player's line, shown in the PC panel under the player character's name.
        [Fact]
        public void LinesShowInTheSpeakersPanelAndContinueWaitsForTheSequence()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            var ui = Object.FindObjectOfType<MMDialogueUI>();
            var npc = ui.dialogue.npcSubtitle;
            var pc = ui.dialogue.pcSubtitle;

            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Assert.True(RunUntil(() => npc.line.text == "You came back.", 2f), "NPC line not shown");
            Assert.True(ui.transform.Find("PanelDialogue/PanelNPC/NPC").gameObject.activeInHierarchy);
            Assert.Equal("Erik", npc.portraitName.text);
            var portrait = ui.transform.Find("PanelDialogue/PanelNPC/NPC/Portrait/ImagePortrait").GetComponent<UnityEngine.UI.Image>();
            Assert.True(portrait.gameObject.activeInHierarchy, "no portrait");
            Assert.Equal("Sprite_UI_Portrait_Erik_Normal", portrait.sprite.name);
            var npcSkip = npc.continueButton.transform.Find("ImgSkip").gameObject;
            Assert.False(npcSkip.activeSelf);

            npc.continueButton.onClick.Invoke();
            Run(0.1f);
            Assert.True(npc.panel.gameObject.activeSelf, "continued before the line's sequence ended");

            Run(1.2f);
            Assert.True(npcSkip.activeSelf);
            npc.continueButton.onClick.Invoke();
            Assert.True(RunUntil(() => pc.line.text == "I had to.", 1f), "PC line not shown");
            Assert.True(pc.panel.gameObject.activeSelf);
            Assert.False(npc.panel.gameObject.activeSelf);
            Assert.Equal("Christine", pc.portraitName.text);
        }

        // The player's choice after Erik's greeting shows in the dialogue UI's response menu, one button a
        // response with its menu text (the spare buttons hidden); tapping "Who are you?" hides the menu, the player says
        // it and the conversation goes on to Erik's answer.
        [Fact]
        public void APlayerChoiceShowsInTheResponseMenuAndATapGoesOnWithIt()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            var ui = Object.FindObjectOfType<MMDialogueUI>();
            var npc = ui.dialogue.npcSubtitle;
            var menu = ui.dialogue.responseMenu;

            DialogueManager.PlaySequence("StartConversation(Action/Erik)");
            Assert.True(RunUntil(() => npc.line.text == "Good evening, mademoiselle." && npc.continueButton.transform.Find("ImgSkip").gameObject.activeSelf, 3f), "greeting not shown");
            Assert.False(menu.panel.gameObject.activeSelf);
            Tap(npc.continueButton.gameObject);
            Assert.True(RunUntil(() => menu.panel.gameObject.activeInHierarchy, 1f), "no response menu");
            var shown = menu.buttons.Where(b => b.gameObject.activeInHierarchy).ToList();
            Assert.Equal(new[] { "Who are you?", "Goodbye." }, shown.Select(b => b.label.text));
            Assert.Equal(menu.buttons.Length - 2, menu.buttons.Count(b => !b.gameObject.activeSelf));

            Tap(shown[0].gameObject);
            Assert.False(menu.panel.gameObject.activeSelf);
            var pc = ui.dialogue.pcSubtitle;
            Assert.True(RunUntil(() => pc.line.text == "Who are you?" && pc.continueButton.transform.Find("ImgSkip").gameObject.activeSelf, 3f), "choice not said");
            Tap(pc.continueButton.gameObject);
            Assert.True(RunUntil(() => npc.line.text == "The angel of music.", 3f), "answer not shown");
        }

        // During a conversation the speed button shows and cycles x1 -> x1.5 -> x2 -> x1 (Lua DialogueTimeScale
        // and Time.timeScale); when the conversation ends it hides and the time scale is back to 1.
        [Fact]
        public void SpeedButtonCyclesTheTimeScaleDuringAConversation()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            var button = Object.FindObjectOfType<MMDialogueUI>().transform.Find("PanelDialogue/TimeScaleButton").GetComponent<UnityEngine.UI.Button>();

            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.True(button.gameObject.activeSelf);
            var scales = new List<float>();
            for (int i = 0; i < 3; i++)
            {
                button.onClick.Invoke();
                Assert.Equal(Time.timeScale, DialogueLua.GetVariable("DialogueTimeScale").AsFloat);
                scales.Add(Time.timeScale);
            }
            Assert.Equal(new[] { 1.5f, 2f, 1f }, scales);

            button.onClick.Invoke();
            Assert.True(TapThroughConversation(), "conversation did not end");
            Assert.False(button.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1.5f, DialogueLua.GetVariable("DialogueTimeScale").AsFloat);
        }

        // A gossip bark shows its lines over the speaker (the player of a new game's level) in the order of the
        // caller's bark history, in Normal status only.
        [Fact]
        public void GossipBarksInOrderOnlyInNormalStatus()
        {
            PlayToLevel();
            var speaker = MMTools.GetObject(ObjectType.Character, "Player");
            var text = speaker.transform.Find("BarkUI/Text").GetComponent<TMPro.TextMeshProUGUI>();
            var history = new BarkHistory(BarkOrder.Sequential);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            Publish(new StartGossipCommand("GossipTouch/Erik", speaker.transform, null, history));
            Run(0.1f);
            Assert.True(string.IsNullOrEmpty(text.text));

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            var said = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                Publish(new StartGossipCommand("GossipTouch/Erik", speaker.transform, null, history));
                Run(0.1f);
                said.Add(text.text);
            }
            Assert.Equal(new[] { "Sing for me.", "The mask stays on.", "Sing for me." }, said);
        }

        /// Plays the user: taps the continue button of the shown line each frame until the conversation ends.
        internal static bool TapThroughConversation(float maxSeconds = 30f)
        {
            var ui = Object.FindObjectOfType<MMDialogueUI>();
            return RunUntil(() =>
            {
                if (!DialogueManager.IsConversationActive) return true;
                foreach (var b in new[] { ui.dialogue.pcSubtitle.continueButton, ui.dialogue.npcSubtitle.continueButton })
                    if (b != null && b.gameObject.activeInHierarchy && b.interactable) { Tap(b.gameObject); break; }
                return !DialogueManager.IsConversationActive;
            }, maxSeconds);
        }
    }
}
