using System.Collections.Generic;
using System.Linq;
using Host;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The story played as a user plays it, from the program's start: taps on what the scenes show and walks in the
    /// host's levels (the ground tapped through the touch input), nothing published or run by hand.
    public class PlayThroughTests : GameTest
    {
        // A new game
        // lands in Hall1910, where Erik offers Quest_1; its entries are played (Erik, the stairs tile, Erik again) with
        // Raoul's direction between them; the finished quest, which ends chapter 0, shows chapter 1's card and sets
        // CurChapter 1; the menu then shows chapter 1's quests, where Quest_2 is unlocked and focused and the locked Quest_3
        // takes no tap. The level's objects are made as their views expect them: entering, playing and leaving it logs no
        // error or exception.
        [Fact]
        public void ANewGamePlaysQuest1ToTheNextChaptersCardAndTheMenuOffersQuest2()
        {
            using var logged = new LoggedErrors();
            PlayToMainMenu();
            TapToStart();
            AssertLevelStarted("Hall1910");
            Assert.Equal("Quest_1", DialogueLua.GetVariable("CurQuestMainName").AsString);

            TalkTo("Erik");
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 1));
            Assert.Equal(QuestState.Active, QuestLog.GetQuestState("Quest_1"));

            PlayTheStairsTile();
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 2));

            TalkTo("Raoul");
            Assert.Equal("Direction_1_1", DialogueLua.GetVariable("LastCompletedDirectionFullName").AsString);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Direction_1", 1));

            var erik = Field("Characters/Erik");
            WalkTo(Field("Entrances/Entrance_Hall1910"));
            WalkTo(erik);
            TapIcon(erik);
            Assert.True(ConversationTests.TapThroughConversation(), "Erik's last conversation did not end");
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));

            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.ChapterDirection, 10f), "no chapter card; status: " + GameManager.GameStatus);
            Run(0.1f);
            var header = GameObject.Find("ChapterScene/Canvas/ChapterSceneRoot").transform.Find("PnlChapterUI/PnlChapterHeader");
            Assert.Equal(ResourceManager.GetLocalizedText("Local_ChapterNum_1"), header.Find("TextChapterNum").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(1, DialogueLua.GetVariable("CurChapter").AsInt);

            Assert.True(RunUntil(Boot.IsMainMenuReached, 20f), "not back in the main menu");
            var quests = GameObject.Find("MainMenuScene/Canvas/QuestSelectionScreen_1").GetComponent<QuestSelectionScreenView>();
            Assert.True(RunUntil(() => quests.uiContainer.activeInHierarchy, 2f), "chapter 1's quests not shown");
            Assert.True(DialogueLua.GetQuestField("Quest_2", "IsEventUnlocked").AsBool);
            var node = quests.uiContainer.transform.Find("ScrollRect/Viewport/Content/Quest_2/UIContainer");
            Assert.Equal("The Vicomte", node.Find("QuestTitle/Text").GetComponent<TextMeshProUGUI>().text);
            Assert.False(UserInput.Tap(node.parent.parent.Find("Quest_3/UIContainer").gameObject), "the locked Quest_3 took a tap");
            Tap(node.gameObject);                                      // focused: its summary offers to start it
            Assert.True(RunUntil(() => SummaryButton("ButtonStart").activeInHierarchy, 3f), "Quest_2 is not offered");
            Assert.Empty(logged);
        }

        // A returning player (Quest_1's first
        // entry once done) taps to start, picks chapter 4 and its quest Quest_63, starts it from the summary, talks to
        // Daroga, whom Hall1910 holds for this quest, and the finished ending quest plays the ending, whose close button
        // leads back to the main menu.
        [Fact]
        public void Quest63PlaysToTheEndingAndBackToTheMainMenu()
        {
            PlayToMainMenu();
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");   // saved progress of an earlier game
            TapToStart();
            var node = GameObject.Find("MainMenuScene/Canvas/ChapterSelectionScreen").GetComponent<ChapterSelectionScreenView>()
                .uiContainer.transform.Find("ScrollRect/Viewport/Content/ChapterNode_4/UIContainer").gameObject;
            Assert.True(RunUntil(() => node.activeInHierarchy, 3f), "no chapter selection");
            Tap(node);                                                 // focus chapter 4
            Tap(node);                                                 // open its quests
            var quest = GameObject.Find("MainMenuScene/Canvas/QuestSelectionScreen_4").GetComponent<QuestSelectionScreenView>()
                .uiContainer.transform.Find("ScrollRect/Viewport/Content/Quest_63/UIContainer").gameObject;
            Assert.True(RunUntil(() => quest.activeInHierarchy, 3f), "chapter 4's quests not shown");
            Tap(quest);                                                // focused (the first node): its summary
            var start = SummaryButton("ButtonStart");
            Assert.True(RunUntil(() => start.activeInHierarchy, 3f), "no start button");
            Tap(start);
            AssertLevelStarted("Hall1910");
            Assert.Equal("Quest_63", DialogueLua.GetVariable("CurQuestMainName").AsString);

            var transitions = Record<SceneTransitionCommand>();
            var chapters = Record<ChangeChapterCommand>();
            TalkTo("Daroga", GameStatus.Ending);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_63"));
            var toEnding = Assert.Single(transitions);                 // with a 2.5 s fade, ahead of the chapter card
            Assert.Equal("EndingScene", toEnding.LoadSceneName);      // whose GDE direction condition holds as well
            Assert.Equal(2.5f, toEnding.FadeOutDuration);
            Assert.Empty(chapters);
            var close = Object.FindObjectOfType<EndingView>().transform.Find("ButtonClose").gameObject;
            Assert.True(RunUntil(() => close.activeInHierarchy, 120f), "the ending showed no close button");
            Assert.Equal(1, new GameDataEditor.GDEUserInfo_DeletableData(GameDataEditor.GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount);
            Tap(close);
            Assert.True(RunUntil(Boot.IsMainMenuReached, 20f), "not back in the main menu");
        }

        static GameObject SummaryButton(string name)
        {
            return Object.FindObjectOfType<QuestSummaryPopupUIView>().uiContainer.transform.Find(name).gameObject;
        }

        static void AssertLevelStarted(string level)
        {
            Assert.True(RunUntil(() => Boot.IsSceneLoaded("Level_" + level) && GameManager.GameStatus == GameStatus.Normal, 30f),
                "level " + level + " not started; status: " + GameManager.GameStatus);
        }

        static GameObject Field(string path)
        {
            var go = WorldLevel.Field(path);
            Assert.True(go != null, path + " is not in the level");
            return go;
        }

        /// In a new game's first level, the user plays Quest_1's first two entries: Erik, then the stairs tile.
        internal static void PlayQuest1ToEntry2()
        {
            TalkTo("Erik");
            PlayTheStairsTile();
        }

        static void PlayTheStairsTile()
        {
            WalkTo(Field("EventTiles/Tile_FoyerStairs"));              // the tile starts its entry at once
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 5f), "the stairs tile started nothing");
            Assert.True(ConversationTests.TapThroughConversation(), "the stairs conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 5f), "status: " + GameManager.GameStatus);
        }

        /// Walks to the character, taps its icon and plays the conversation through, until the game's status is then.
        internal static void TalkTo(string character, GameStatus then = GameStatus.Normal)
        {
            var npc = Field("Characters/" + character);
            WalkTo(npc);
            TapIcon(npc);
            Assert.True(ConversationTests.TapThroughConversation(), character + "'s conversation did not end");
            Assert.True(RunUntil(() => GameManager.GameStatus == then, 20f), "status: " + GameManager.GameStatus);
        }

        /// The user taps the ground at the object (the touch input) and the player walks there.
        internal static void WalkTo(GameObject target)
        {
            WorldLevel.TapGround(target.transform.position);
            var agent = WorldLevel.Player.GetComponent<PolyNav.PolyNavAgent>();
            Assert.True(RunUntil(() => !agent.hasPath, 20f), "the player did not arrive at " + target.name);
            Run(0.2f);
        }

        static void TapIcon(GameObject npc)
        {
            var icon = npc.transform.Find("TriggerIcon");
            Assert.True(RunUntil(() => icon.GetComponent<Canvas>().enabled, 3f), npc.name + " offers nothing");
            Tap(icon.GetComponentInChildren<Button>().gameObject);
            Assert.True(RunUntil(() => DialogueManager.IsConversationActive, 3f), npc.name + "'s conversation did not start");
        }
    }
}
