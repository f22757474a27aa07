using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class AchievementTests : ScreenTest
    {
        /// The screen as the game holds it (bound at boot; its items loaded by the intro's data load).
        static AchievementUIView Screen() { return Object.FindObjectOfType<AchievementUIView>(); }

        static TextMeshProUGUI Title(AchievementUIView view, int order) { return Find<TextMeshProUGUI>(view, "ImageIllust/Buttons/Button" + order + "/Title"); }
        static GameObject Notice(AchievementUIView view, int order) { return Find<Transform>(view, "ImageIllust/Buttons/Button" + order + "/ImageNotice").gameObject; }
        static GDEAchievementItemData Item(AchievementUIView view, int order) { return view.AchievementUI.AchievementItemCollection.First(i => i.GDEData.order == order).GDEData; }

        static void CompleteQuest1()
        {
            for (int i = 1; i <= 3; i++) QuestLog.SetQuestEntryState("Quest_1", i, QuestState.Success);
        }

        // The screen's view binds the view model its controller made; the data load runs the
        // view's command through the controller (one item per GDE record), and a property change reaches the view.
        [Fact]
        public void ScreenBindsItsViewModelLoadsItemsAndRedrawsOnPropertyChange()
        {
            var view = OpenFromMenuBar<AchievementUIView>("LeftButtonGroup/ButtonAchievement");
            var controller = (AchievementUIController)MVVMKernelExtensions.ControllerFor(typeof(AchievementUIViewModel));
            Assert.Contains(view.AchievementUI, controller.AchievementUIViewModels);
            Assert.Equal(3, view.AchievementUI.AchievementItemCollection.Count);

            DialogueLua.SetVariable("AllAchievementUnlocked", true);
            Publish(new LoadAllDataCommand());
            Assert.Equal(3, view.AchievementUI.AchievementItemCollection.Count);
            Assert.False(DialogueLua.GetVariable("AllAchievementUnlocked").AsBool);
            Assert.Equal("Achievement Title First Steps", Title(view, 0).text);
            Assert.Equal(MMTools.HexToColorRGBA("535353ff"), Title(view, 0).color);

            Item(view, 0).isUnlocked = true;
            view.AchievementUI.ShouldRefreshUI = true;
            Assert.Equal(MMTools.HexToColorRGBA("ffffffff"), Title(view, 0).color);
            Assert.True(Notice(view, 0).activeSelf);
            Assert.False(view.AchievementUI.ShouldRefreshUI);
        }

        // A completed quest unlocks its single-quest item; an IAP event unlocks the IAP item; a "Multiple"
        // item needs every listed quest completed once; all unlocked sets the Lua flag and unlocks Illust_0.
        [Fact]
        public void CompletedQuestsUnlockItemsByTheirRule()
        {
            var view = Screen();
            var notices = Record<ShowAchievementUINewNoticeCommand>();
            var illusts = Record<UnlockIllustCommand>();

            Publish(QuestEnd("Quest_1_1"));                   // not completed yet
            Assert.False(Item(view, 0).isUnlocked);

            CompleteQuest1();
            Publish(QuestEnd("Quest_1_3"));
            Assert.True(Item(view, 0).isUnlocked);
            Assert.False(Item(view, 1).isUnlocked);
            Assert.Single(notices);

            DialogueLua.SetQuestField("Quest_3", "IsIAPEvent", true);
            DialogueLua.SetQuestField("Quest_2", "IsCompletedAtLeastOnce", true);
            QuestLog.SetQuestEntryState("Quest_3", 1, QuestState.Success);    // Quest_3's one entry done
            Publish(QuestEnd("Quest_3_1"));                   // IAP event; Quest_3 not yet completed once
            Assert.True(Item(view, 1).isUnlocked);
            Assert.False(Item(view, 2).isUnlocked);
            Assert.Empty(illusts);

            DialogueLua.SetQuestField("Quest_3", "IsCompletedAtLeastOnce", true);
            Publish(QuestEnd("Quest_3_1"));
            Assert.True(Item(view, 2).isUnlocked);
            Assert.True(DialogueLua.GetVariable("AllAchievementUnlocked").AsBool);
            Assert.Equal("Illust_0", Assert.Single(illusts).IllustID);
        }

        // Opening shows the list (an item in every slot, currency bar hidden, badge on the unlocked unverified
        // item); reading an item verifies it; the toggle hides unlocked items; closing in the main menu shows the currency
        // bar again.
        [Fact]
        public void BrowseReadAndCloseTheScreen()
        {
            ToQuestSelection();
            CompleteQuest1();
            Publish(QuestEnd("Quest_1_3"));
            var depth = Record<UIDepthChangedEvent>();
            var currency = Object.FindObjectOfType<CurrencyUIView>().uiContainer;

            Tap(MenuBar + "LeftButtonGroup/ButtonAchievement");
            var view = Screen();
            Assert.True(view.uiContainer.activeSelf);
            Assert.False(currency.activeSelf);
            foreach (Transform slot in Find<Transform>(view, "ImageIllust/Buttons")) Assert.NotEqual("", slot.Find("Title").GetComponent<TextMeshProUGUI>().text);
            Assert.True(Notice(view, 0).activeSelf);
            Assert.False(Notice(view, 1).activeSelf);

            Tap(view, "ImageIllust/Buttons/Button0");
            Assert.True(Find<Transform>(view, "PnlPopup").gameObject.activeSelf);
            Assert.Equal("<Achievement Title First Steps>", Find<TextMeshProUGUI>(view, "PnlPopup/PnlBoard/TextAchievementTitle").text);
            Assert.True(Item(view, 0).isVerified);
            Assert.False(Notice(view, 0).activeSelf);
            Assert.Equal(UIDepthChangeType.Push, depth.Last().UIDepthChangeType);
            Tap(view, "PnlPopup/PnlBoard/ButtonClosePopup");
            Assert.False(Find<Transform>(view, "PnlPopup").gameObject.activeSelf);

            Tap(view, "ToggleSwitch");
            Assert.Equal(0f, Find<CanvasGroup>(view, "ImageIllust/Buttons/Button0").alpha);
            Assert.Equal(1f, Find<CanvasGroup>(view, "ImageIllust/Buttons/Button1").alpha);
            Tap(view, "ToggleSwitch");
            Assert.Equal(1f, Find<CanvasGroup>(view, "ImageIllust/Buttons/Button0").alpha);

            Tap(view, "ButtonClose");
            Assert.False(view.BaseUI.IsActive);
            Assert.False(view.uiContainer.activeSelf);
            Assert.True(currency.activeSelf);
        }

        // A data reset locks every item again and redraws.
        [Fact]
        public void ResetLocksEveryItem()
        {
            var view = Screen();
            CompleteQuest1();
            Publish(QuestEnd("Quest_1_3"));
            Assert.True(Item(view, 0).isUnlocked);

            Publish(new ResetAllDataCommand());
            Assert.False(Item(view, 0).isUnlocked);
            Assert.Equal(MMTools.HexToColorRGBA("535353ff"), Title(view, 0).color);
            Assert.False(Notice(view, 0).activeSelf);
        }
    }
}
