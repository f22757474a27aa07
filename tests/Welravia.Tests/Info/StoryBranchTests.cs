using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The chapter 0 conversation Quest/OperaHouse (Resources/DialogueDatabase): after the player's "Who is there?" in
    /// entry 1 the line forks: Erik's main answer "A friend." (given unless AskedTheAngel is true) or the side branch
    /// "Your Angel of Music.", which links back to the main answer.
    public class StoryBranchTests : ScreenTest
    {
        const string Dialogue = "PanelContents/PanelBody/PanelDialogue/ScrollRect/";

        /// With Quest_1's entry 1 played, the user taps "tap to start" and chapter 0: its quests and the menu bar show.
        static void ToChapterZeroQuests()
        {
            PlayToMainMenu();
            DialogueLua.SetVariable("CurChapter", 0);
            DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 0);
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", true);
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            DialogueLua.SetVariable("LastCompletedQuestMainName", "Quest_1");
            DialogueLua.SetVariable("LastCompletedQuestFullName", "Quest_1_1");
            TapToStart();
            Tap("MainMenuScene/Canvas/ChapterSelectionScreen/UIContainer/ScrollRect/Viewport/Content/ChapterNode_0/UIContainer");
            Assert.True(RunUntil(() => GameObject.Find(MenuBar) != null, 2f), "no menu bar");
        }

        /// The user opens the story review from the menu bar, reads entry 1's archived text and closes it (Back key).
        static string ReviewText()
        {
            Tap(MenuBar + "LeftButtonGroup/ButtonStoryReview");
            var view = Object.FindObjectOfType<StoryReviewUIView>();
            var text = Find<TextMeshProUGUI>(view, Dialogue + "Viewport/Content/TextDialogue").text;
            Input.PressKey(KeyCode.Escape);
            Run(0.1f);
            Assert.False(view.uiContainer.activeSelf);
            return text;
        }

        static void Play(bool askTheAngel)
        {
            DialogueLua.SetVariable("AskedTheAngel", askTheAngel);
            DialogueManager.StartConversation("Quest/OperaHouse");
            Assert.True(DialogueManager.IsConversationActive, "conversation did not start");
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
            Assert.True(RunUntil(() => GameObject.Find(MenuBar) != null, 2f), "no menu bar after the conversation");
        }

        // The review of entry 1 holds the main answer but not the side branch; playing the conversation along
        // the main answer leaves it so; once the side branch is played through the dialogue UI its start sets GDE
        // AdditionalDialogue_101_7.isUnlocked and its line joins the archived text of entry 1.
        [Fact]
        public void SideBranchJoinsTheArchiveOnceItWasPlayed()
        {
            ToChapterZeroQuests();
            var text = ReviewText();
            Assert.Contains("A friend.", text);
            Assert.DoesNotContain("Angel of Music", text);

            Play(false);
            Assert.False(GameDataEditor.GDEDataManager.GetBool("AdditionalDialogue_101_7", "isUnlocked", false));
            Assert.DoesNotContain("Angel of Music", ReviewText());

            Play(true);
            Assert.True(GameDataEditor.GDEDataManager.GetBool("AdditionalDialogue_101_7", "isUnlocked", false));
            text = ReviewText();
            Assert.Contains("Your Angel of Music.", text);
            Assert.Contains("A friend.", text);
        }
    }
}
