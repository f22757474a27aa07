using System.Collections.Generic;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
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

        static StoryReviewUIView OpenReview()
        {
            var specs = new List<string> { "PanelContents/ToggleGroupChapter:ToggleGroup", Body + "PanelQuestElementList/ScrollRect:ScrollRect",
                Body + "PanelQuestElementList/ScrollRect/Viewport/Content:ToggleGroup", Dialogue.TrimEnd('/') + ":ScrollRect",
                Dialogue + "Viewport/Content/TextDialogue:TextMeshProUGUI", Dialogue + "EntryIndicator/ButtonLeft:Button",
                Dialogue + "EntryIndicator/ButtonRight:Button" };
            for (int i = 0; i < 5; i++) specs.Add("PanelContents/ToggleGroupChapter/Chapter" + i + ":Toggle");
            for (int i = 0; i < 2; i++) specs.Add(Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest" + i + ":Toggle");
            for (int i = 0; i < 2; i++) specs.Add(Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest" + i + "/TextName:TextMeshProUGUI");
            for (int i = 0; i < 17; i++) specs.Add(Dialogue + "EntryIndicator/EntryNodes/Node" + i + ":Image");   // the indicator holds 17 nodes
            for (int i = 0; i < 17; i++) specs.Add(Dialogue + "EntryIndicator/EntryNodes/Node" + i + "/Focus");
            var view = Screen<StoryReviewUIView>(specs.ToArray());
            // As the scene wires them: the scroll rects' content and viewport, the toggles' groups.
            var list = Find<ScrollRect>(view, Body + "PanelQuestElementList/ScrollRect");
            list.content = (RectTransform)Find<Transform>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content");
            list.viewport = (RectTransform)Find<Transform>(view, Body + "PanelQuestElementList/ScrollRect/Viewport");
            var text = Find<ScrollRect>(view, Dialogue.TrimEnd('/'));
            text.content = (RectTransform)Find<Transform>(view, Dialogue + "Viewport/Content");
            foreach (var group in view.GetComponentsInChildren<ToggleGroup>(true))
                foreach (Transform child in group.transform) child.GetComponent<Toggle>().group = group;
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

        // JOBS 11.1: the archive holds each numbered entry's main line, grouped by quest and chapter, with actor names
        // and narration (actor 999) told apart.
        [Fact]
        public void ArchiveHoldsEachEntrysLinesByQuestAndChapter()
        {
            var view = OpenReview();
            Progress("1,2,3", "Quest_1_2");
            Publish(new OpenStoryReviewUICommand());
            Assert.Equal("The Opera House", Find<TextMeshProUGUI>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest0/TextName").text);
            Assert.False(Find<Transform>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest1").gameObject.activeSelf);
            var text = Text(view);
            Assert.Contains("<color=#777777FF>The lights go out.</color>", text);
            Assert.Contains(">Erik<", text);
            Assert.Contains("<color=white>Sing for me.</color>", text);
            Assert.DoesNotContain("Farewell", text);
        }

        // JOBS 11.3: chapters up to the last completed one are offered (all after the true ending); the review opens on
        // the last completed entry and the arrows step through completed entries only; unvisited quests show "???";
        // the currency bar hides while it is open.
        [Fact]
        public void ReviewOffersReachedChaptersAndCompletedEntriesOnly()
        {
            var view = OpenReview();
            var hides = Record<HideCurrencyUICommand>();
            Progress("1,3", "Quest_1_3");
            Publish(new OpenStoryReviewUICommand());
            Assert.Single(hides);
            Assert.True(Find<Transform>(view, "PanelContents/ToggleGroupChapter/Chapter0").gameObject.activeSelf);
            Assert.False(Find<Transform>(view, "PanelContents/ToggleGroupChapter/Chapter1").gameObject.activeSelf);
            Assert.Contains("Farewell.", Text(view));

            Find<Button>(view, Dialogue + "EntryIndicator/ButtonRight").onClick.Invoke();
            Assert.Contains("Welcome to the opera", Text(view));
            Find<Button>(view, Dialogue + "EntryIndicator/ButtonRight").onClick.Invoke();
            Assert.Contains("Farewell.", Text(view));               // entry 2 is skipped: not completed yet
            Find<Button>(view, Dialogue + "EntryIndicator/ButtonLeft").onClick.Invoke();
            Assert.Contains("Welcome to the opera", Text(view));

            view.Close();
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", false);
            DialogueLua.SetVariable("LastCompletedQuestMainName", "");
            new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount = 1;
            Publish(new OpenStoryReviewUICommand());
            Assert.True(Find<Transform>(view, "PanelContents/ToggleGroupChapter/Chapter4").gameObject.activeSelf);
            Assert.Equal("???", Find<TextMeshProUGUI>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest0/TextName").text);
            Assert.False(Find<Toggle>(view, Body + "PanelQuestElementList/ScrollRect/Viewport/Content/Quest0").interactable);
        }
    }
}
