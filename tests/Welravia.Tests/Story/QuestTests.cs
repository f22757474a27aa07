using System.Collections.Generic;
using Host;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using Xunit;

namespace Welravia.Tests
{
    public class QuestTests : GameTest
    {
        public QuestTests()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
        }

        static QuestManagerViewModel Quests { get { return MMTools.ConversationManager.QuestManager; } }

        // Starting the event conversation marks Quest_1 entry 1 (and the quest) Active and tracks it;
        // a dialogue that sets IsConversationCanceled ends in Cancel instead of CompleteEvent, puts both back to
        // Unassigned, drops the tracking, clears the flag and returns to Normal.
        [Fact]
        public void EventConversationActivatesTheEntryAndACancelRollsItBack()
        {
            var states = new List<ConversationEventState>();
            uFrameKernel.EventAggregator.GetEvent<ConversationEvent>().Subscribe(e => states.Add(e.State));

            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.Equal(QuestState.Active, QuestLog.GetQuestEntryState("Quest_1", 1));
            Assert.Equal(QuestState.Active, QuestLog.GetQuestState("Quest_1"));
            Assert.True(Quests.IsOnQuest);
            Assert.Equal("Quest_1_1", Quests.CurQuestInfo.FullName);

            DialogueLua.SetVariable("IsConversationCanceled", true);
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 2f), "status: " + GameManager.GameStatus);
            Assert.Equal(new[] { ConversationEventState.Start, ConversationEventState.Cancel }, states);
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestEntryState("Quest_1", 1));
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_1"));
            Assert.Null(Quests.CurQuestInfo);
            Assert.False(DialogueLua.GetVariable("IsConversationCanceled").AsBool);
        }

        // Completing the last open entry of Quest_1 makes the quest Success, records it
        // as last completed (also by story order), logs the quest end, drops the tracking, and - as the GDE chapter
        // direction condition of the next chapter holds (Quest_1 ends chapter 0) - changes the chapter to 1 and goes to the
        // ChapterScene with that record.
        [Fact]
        public void CompletingTheLastEntryCompletesTheQuestAndGoesToTheChapterCard()
        {
            QuestLog.SetQuestEntryState("Quest_1", 2, QuestState.Success);
            QuestLog.SetQuestEntryState("Quest_1", 3, QuestState.Success);
            string questEnd = null;
            int? chapter = null;
            var transitions = new List<SceneTransitionCommand>();
            uFrameKernel.EventAggregator.GetEvent<AnalyticsQuestEndEvent>().Subscribe(e => questEnd = e.EventID);
            uFrameKernel.EventAggregator.GetEvent<ChangeChapterCommand>().Subscribe(e => chapter = e.Chapter);
            uFrameKernel.EventAggregator.GetEvent<SceneTransitionCommand>().Subscribe(transitions.Add);

            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Run(0.5f);

            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 1));
            Assert.True(DialogueLua.GetQuestField("Quest_1", "IsCompletedAtLeastOnce").AsBool);
            Assert.Equal("1", DialogueLua.GetQuestField("Quest_1", "EntryCompletedAtLeastOnceList").AsString);
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastCompletedQuestMainName").AsString);
            Assert.Equal("Quest_1_1", DialogueLua.GetVariable("LastCompletedQuestFullName").AsString);
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastCompletedQuestMainNameByStoryOrder").AsString);
            Assert.Equal("Quest_1", questEnd);
            Assert.Null(Quests.CurQuestInfo);
            Assert.Equal(1, chapter);
            var toChapter = Assert.Single(transitions);
            Assert.Equal("ChapterScene", toChapter.LoadSceneName);
            Assert.Equal(2.5f, toChapter.FadeOutDuration);
            Assert.Equal("ChapterDirection_1", ((ChapterSceneSettings)toChapter.SceneSettings).gdeChapterDirectionData.Key);
        }

        // A completed quest that ends no chapter (Quest_2, chapter 1 goes on with Quest_3) unlocks the
        // quests of its UnlockEventList and goes to the main menu (1.5 s fade) with no chapter change.
        [Fact]
        public void CompletingAQuestThatEndsNoChapterUnlocksTheNextAndGoesToTheMainMenu()
        {
            DialogueLua.SetVariable("CurQuestMainName", "Quest_2");
            var chapters = Record<ChangeChapterCommand>();
            var transitions = Record<SceneTransitionCommand>();
            Assert.False(DialogueLua.GetQuestField("Quest_3", "IsEventUnlocked").AsBool);

            DialogueManager.PlaySequence("StartEvent(Quest/Raoul)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.Equal("Quest_2_1", Quests.CurQuestInfo.FullName);
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Run(0.5f);

            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_2"));
            Assert.True(DialogueLua.GetQuestField("Quest_3", "IsEventUnlocked").AsBool);
            Assert.Empty(chapters);
            var toMenu = Assert.Single(transitions);
            Assert.Equal("MainMenuScene", toMenu.LoadSceneName);
            Assert.Equal(1.5f, toMenu.FadeOutDuration);
        }

        // A refresh tracks the given quest only while it is Active (from entry 0); a data reset drops it.
        [Fact]
        public void RefreshTracksOnlyAnActiveQuestAndResetDropsIt()
        {
            Publish(new RefreshQuestCommand { Argument = new EventDetailInfo("Quest_1_2") });
            Assert.Null(Quests.CurQuestInfo);

            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            Publish(new RefreshQuestCommand { Argument = new EventDetailInfo("Quest_1_2") });
            Assert.Equal("Quest_1_0", Quests.CurQuestInfo.FullName);

            Publish(new ResetDSDataEvent { State = EventState.Completed });
            Assert.Null(Quests.CurQuestInfo);
        }

        // The direction conversation marks Direction_1 entry 1 Active and tracks it; completing it records it as
        // the last completed direction and the entry Success; the unfinished direction stays tracked from entry 0 and the
        // game is back in Normal. A load of saved data re-tracks the saved direction while it is Active.
        [Fact]
        public void DirectionEventIsTrackedCompletedAndReTrackedOnLoad()
        {
            var directions = MMTools.ConversationManager.DirectionManager;
            DialogueManager.PlaySequence("StartEvent(Direction/Raoul)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.Equal(GameStatus.Event, GameManager.GameStatus);
            Assert.Equal(QuestState.Active, QuestLog.GetQuestEntryState("Direction_1", 1));
            Assert.Equal("Direction_1_1", directions.CurDirectionInfo.FullName);

            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 2f), "status: " + GameManager.GameStatus);
            Assert.Equal("Direction_1", DialogueLua.GetVariable("LastCompletedDirectionMainName").AsString);
            Assert.Equal("Direction_1_1", DialogueLua.GetVariable("LastCompletedDirectionFullName").AsString);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Direction_1", 1));
            Assert.Equal(QuestState.Active, QuestLog.GetQuestState("Direction_1"));
            Assert.Equal("Direction_1_0", directions.CurDirectionInfo.FullName);

            Publish(new RefreshDirectionCommand { Argument = null });
            Assert.Null(directions.CurDirectionInfo);
            DialogueLua.SetVariable("LastSavedDirectionFullName", "Direction_1_1");
            Publish(new LoadDSDataEvent { State = EventState.Completed });
            Assert.Equal("Direction_1_0", directions.CurDirectionInfo.FullName);
        }

        // A chapter change sets CurChapter, raises the story-order chapter only upwards, and announces it.
        [Fact]
        public void ChapterChangeSetsTheChapterAndRaisesTheStoryOrderOnlyUpwards()
        {
            var changed = new List<int>();
            uFrameKernel.EventAggregator.GetEvent<ChapterChangedEvent>().Subscribe(e => changed.Add(e.Chapter));

            Publish(new ChangeChapterCommand { Chapter = 3 });
            Publish(new ChangeChapterCommand { Chapter = 2 });

            Assert.Equal(2, DialogueLua.GetVariable("CurChapter").AsInt);
            Assert.Equal(3, DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt);
            Assert.Equal(new[] { 3, 2 }, changed);
        }

        // A conversation cancelled at x1.5 hides the speed button and puts the time scale back to 1.
        [Fact]
        public void ACancelledConversationPutsTheTimeScaleBack()
        {
            var button = UnityEngine.Object.FindObjectOfType<MMDialogueUI>().transform.Find("PanelDialogue/TimeScaleButton").gameObject;
            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Tap(button);
            Assert.Equal(1.5f, UnityEngine.Time.timeScale);

            DialogueLua.SetVariable("IsConversationCanceled", true);
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 2f), "status: " + GameManager.GameStatus);
            Assert.False(button.activeSelf);
            Assert.Equal(1f, UnityEngine.Time.timeScale);
        }

        // An entry completed while the quest's list is unset (a save from before the list existed) starts the list.
        [Fact]
        public void AnEntryCompletedWhileTheListIsUnsetStartsTheList()
        {
            Lua.Run("Item[\"Quest_1\"].EntryCompletedAtLeastOnceList = nil");
            DialogueManager.PlaySequence("StartEvent(Quest/Erik)");
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 1f), "conversation did not start");
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Run(0.5f);
            Assert.Equal("1", DialogueLua.GetQuestField("Quest_1", "EntryCompletedAtLeastOnceList").AsString);
        }
    }
}
