using System.Collections.Generic;
using Host;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The chapter 0 conversation Quest/OperaHouse (Resources/DialogueDatabase): after the player's "Who is there?" in
    /// entry 1 the line forks: Erik's main answer "A friend." (given unless AskedTheAngel is true) or the side branch
    /// "Your Angel of Music.", which links back to the main answer.
    public class StoryBranchTests : ScreenTest
    {
        const string Dialogue = "PanelContents/PanelBody/PanelDialogue/ScrollRect/";

        static StoryReviewUIView OpenReview()
        {
            const string list = "PanelContents/PanelBody/PanelQuestElementList/ScrollRect";
            var specs = new List<string> { "PanelContents/ToggleGroupChapter:ToggleGroup", list + ":ScrollRect", list + "/Viewport/Content:ToggleGroup",
                Dialogue.TrimEnd('/') + ":ScrollRect", Dialogue + "Viewport/Content/TextDialogue:TextMeshProUGUI",
                Dialogue + "EntryIndicator/ButtonLeft:Button", Dialogue + "EntryIndicator/ButtonRight:Button" };
            for (int i = 0; i < 5; i++) specs.Add("PanelContents/ToggleGroupChapter/Chapter" + i + ":Toggle");
            for (int i = 0; i < 2; i++) specs.Add(list + "/Viewport/Content/Quest" + i + ":Toggle");
            for (int i = 0; i < 2; i++) specs.Add(list + "/Viewport/Content/Quest" + i + "/TextName:TextMeshProUGUI");
            for (int i = 0; i < 17; i++) specs.Add(Dialogue + "EntryIndicator/EntryNodes/Node" + i + ":Image");
            for (int i = 0; i < 17; i++) specs.Add(Dialogue + "EntryIndicator/EntryNodes/Node" + i + "/Focus");
            var view = Screen<StoryReviewUIView>(null, specs.ToArray());
            var scroll = Find<ScrollRect>(view, list);
            scroll.content = (RectTransform)Find<Transform>(view, list + "/Viewport/Content");
            scroll.viewport = (RectTransform)Find<Transform>(view, list + "/Viewport");
            Find<ScrollRect>(view, Dialogue.TrimEnd('/')).content = (RectTransform)Find<Transform>(view, Dialogue + "Viewport/Content");
            foreach (var group in view.GetComponentsInChildren<ToggleGroup>(true))
                foreach (Transform child in group.transform) child.GetComponent<Toggle>().group = group;
            return view;
        }

        static string ReviewText(StoryReviewUIView view)
        {
            view.Close();
            DialogueLua.SetVariable("CurChapter", 0);
            DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 0);
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", true);
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            DialogueLua.SetVariable("LastCompletedQuestMainName", "Quest_1");
            DialogueLua.SetVariable("LastCompletedQuestFullName", "Quest_1_1");
            Publish(new OpenStoryReviewUICommand());
            return Find<TextMeshProUGUI>(view, Dialogue + "Viewport/Content/TextDialogue").text;
        }

        static void Play(bool askTheAngel)
        {
            DialogueLua.SetVariable("AskedTheAngel", askTheAngel);
            DialogueManager.StartConversation("Quest/OperaHouse");
            Assert.True(DialogueManager.IsConversationActive, "conversation did not start");
            Assert.True(ConversationTests.TapThroughConversation(), "conversation did not end");
        }

        // JOBS 11.2: the review of entry 1 holds the main answer but not the side branch; playing the conversation along
        // the main answer leaves it so; once the side branch is played through the dialogue UI its start sets GDE
        // AdditionalDialogue_101_7.isUnlocked and its line joins the archived text of entry 1.
        [Fact]
        public void SideBranchJoinsTheArchiveOnceItWasPlayed()
        {
            Assert.True(RunUntil(() => Boot.OpenConsentButton() != null), "intro did not wait for consent");
            DSManager.SetDialogueConversationDatabase(0);   // as the quest selection does for chapter 0
            var view = OpenReview();
            var text = ReviewText(view);
            Assert.Contains("A friend.", text);
            Assert.DoesNotContain("Angel of Music", text);

            Play(false);
            Assert.False(GameDataEditor.GDEDataManager.GetBool("AdditionalDialogue_101_7", "isUnlocked", false));
            Assert.DoesNotContain("Angel of Music", ReviewText(view));

            Play(true);
            Assert.True(GameDataEditor.GDEDataManager.GetBool("AdditionalDialogue_101_7", "isUnlocked", false));
            text = ReviewText(view);
            Assert.Contains("Your Angel of Music.", text);
            Assert.Contains("A friend.", text);
        }
    }
}
