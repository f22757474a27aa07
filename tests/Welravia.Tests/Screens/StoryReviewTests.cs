using System.Collections.Generic;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The story review over the chapter 1 conversation database (Resources/DialogueDatabase): Quest_1's entries
    /// 1 (Erik, then the player), 2 (narration, then Erik) and 3 (Erik).
    public class StoryReviewTests : ScreenTest
    {
        const string Body = "PanelContents/PanelBody/";
        const string Dialogue = Body + "PanelDialogue/ScrollRect/";

        /// With the progress set, the user opens the review from the menu bar.
        static StoryReviewUIView OpenReview(string completedEntries, string lastEntry)
        {
            ToQuestSelection();
            Progress(completedEntries, lastEntry);
            Tap(MenuBar + "LeftButtonGroup/ButtonStoryReview");
            var view = Object.FindObjectOfType<StoryReviewUIView>();
            Assert.True(view.uiContainer.activeSelf);
            return view;
        }

        static string Text(StoryReviewUIView view) { return Find<TextMeshProUGUI>(view, Dialogue + "Viewport/Content/TextDialogue").text; }

        static void Progress(string completedEntries, string lastEntry)
        {
            DialogueLua.SetVariable("CurChapter", 0);
            DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 0);
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", true);
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", completedEntries);
            DialogueLua.SetVariable("LastCompletedQuestMainName", "Quest_1");
            DialogueLua.SetVariable("LastCompletedQuestFullName", lastEntry);
        }

        // The archive holds each numbered entry's main line, grouped by quest and chapter, with actor names
        // and narration (actor 999) told apart.
        [Fact]
        public void ArchiveHoldsEachEntrysLinesByQuestAndChapter()
        {
            var view = OpenReview("1,2,3", "Quest_1_2");
            Assert.Equal("The Opera House", Find<TextMeshProUGUI>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest0/TextName").text);
            Assert.False(Find<Transform>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest1").gameObject.activeSelf);
            var text = Text(view);
            Assert.Contains("<color=#777777FF>The lights go out.</color>", text);
            Assert.Contains(">Erik<", text);
            Assert.Contains("<color=white>Sing for me.</color>", text);
            Assert.DoesNotContain("Farewell", text);
        }

        // Chapters up to the last completed one are offered (all after the true ending); the review opens on
        // the last completed entry and the arrows step through completed entries only; unvisited quests show "???";
        // before any quest is played, chapter 0's locked quest leaves the panel clear and its arrows take no tap; the
        // currency bar hides while it is open.
        [Fact]
        public void ReviewOffersReachedChaptersAndCompletedEntriesOnly()
        {
            using var logged = new LoggedErrors();
            ToQuestSelection();
            Tap(MenuBar + "LeftButtonGroup/ButtonStoryReview");
            Run(0.1f);
            var view = Object.FindObjectOfType<StoryReviewUIView>();
            Assert.False(Find<Toggle>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest0").isOn);
            Assert.False(Find<Transform>(view, Dialogue + "EntryIndicator").gameObject.activeInHierarchy);
            Assert.Equal("", Text(view));
            Assert.False(UserInput.Tap(Find<Transform>(view, Dialogue + "EntryIndicator/ButtonRight").gameObject));
            Assert.Empty(logged);
            Input.PressKey(KeyCode.Escape);
            Run(0.1f);

            Progress("1,3", "Quest_1_3");
            Tap(MenuBar + "LeftButtonGroup/ButtonStoryReview");
            Assert.False(Object.FindObjectOfType<CurrencyUIView>().uiContainer.activeSelf);
            Assert.True(Find<Transform>(view, "PanelContents/ToggleGroupChapter/Chapter0").gameObject.activeSelf);
            Assert.False(Find<Transform>(view, "PanelContents/ToggleGroupChapter/Chapter1").gameObject.activeSelf);
            Assert.Contains("Farewell.", Text(view));

            Tap(view, Dialogue + "EntryIndicator/ButtonRight");
            Assert.Contains("Welcome to the opera", Text(view));
            Tap(view, Dialogue + "EntryIndicator/ButtonRight");
            Assert.Contains("Farewell.", Text(view));               // entry 2 is skipped: not completed yet
            Tap(view, Dialogue + "EntryIndicator/ButtonLeft");
            Assert.Contains("Welcome to the opera", Text(view));

            Input.PressKey(KeyCode.Escape);                         // the Back key closes it
            Run(0.1f);
            Assert.False(view.uiContainer.activeSelf);
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", false);
            DialogueLua.SetVariable("LastCompletedQuestMainName", "");
            new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount = 1;
            Tap(MenuBar + "LeftButtonGroup/ButtonStoryReview");
            Assert.True(Find<Transform>(view, "PanelContents/ToggleGroupChapter/Chapter4").gameObject.activeSelf);
            Assert.Equal("???", Find<TextMeshProUGUI>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest0/TextName").text);
            Assert.False(Find<Toggle>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest0").interactable);
        }
    }
}
