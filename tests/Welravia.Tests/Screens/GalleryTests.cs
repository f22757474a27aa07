using System.Linq;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The gallery with one thumbnail slot per page. Data: Illust_1 (Story, Gold 200, condition CurChapter >= 1,
    /// quest Quest_1), Illust_2 (Level, free, always), Illust_3 (Achievement), Illust_4 (Story, Ending, never).
    public class GalleryTests : ScreenTest
    {
        const string Slot = "Center/IllustList/Item0/";

        /// The gallery as the game holds it (bound at boot; its items loaded by the intro's data load).
        static IllustGalleryUIView Gallery() { return Object.FindObjectOfType<IllustGalleryUIView>(); }

        /// From the menu bar (the Level illustrations) in chapter 1, then the type toggle of the asked type.
        static IllustGalleryUIView OpenGallery(string typeToggle)
        {
            var view = OpenFromMenuBar<IllustGalleryUIView>("LeftButtonGroup/ButtonIllustGallery");
            DialogueLua.SetVariable("CurChapter", 1);                 // Illust_1's condition holds
            if (typeToggle != "ToggleLevel") Tap(view, "Center/IllustTypeToggle/" + typeToggle);
            return view;
        }

        static BaseIllustItemViewModel Item(IllustGalleryUIView view, string id) { return view.IllustGalleryUI.IllustItemCollection.First(i => i.GDEIllustData.illustID == id); }
        static string Name(IllustGalleryUIView view) { return Find<TextMeshProUGUI>(view, Slot + "PanelTitle/TextName").text; }
        static void Click(IllustGalleryUIView view, string path) { Tap(view, path); }

        // One item per GDE record with its types, purchase state and price; a purchased Gold item whose
        // condition holds is unlocked on load or on a storage refresh, not before its condition holds.
        [Fact]
        public void LoadBuildsItemsAndUnlocksPurchasedOnesWhoseConditionHolds()
        {
            EncryptedStorage.AddProductToPurchasedNCVMProductList("Illust_1");
            var view = Gallery();
            Publish(new LoadAllDataCommand());
            Assert.Equal(4, view.IllustGalleryUI.IllustItemCollection.Count);
            var gold = Item(view, "Illust_1");
            Assert.Equal(AcquisitionType.Gold, gold.AcquisitionType);
            Assert.Equal(IllustType.Story, gold.IllustType);
            Assert.True(gold.IsPurchased);
            Assert.Equal(200, gold.Price);
            Assert.Equal(9999, Item(view, "Illust_2").Price);
            Assert.False(Item(view, "Illust_2").IsPurchased);
            Assert.False(gold.GDEIllustData.isUnlocked);          // CurChapter is 0

            DialogueLua.SetVariable("CurChapter", 1);
            Publish(new EncryptedStorage.EncryptedStorageRefreshedEvent());
            Assert.True(gold.GDEIllustData.isUnlocked);
        }

        // The gallery opens on the asked type with the currency bar; locked items show their lock, price or
        // "?"; paging wraps around.
        [Fact]
        public void BrowseByTypeAndPage()
        {
            var view = OpenGallery("ToggleStory");
            Assert.True(view.uiContainer.activeSelf);
            Assert.True(Object.FindObjectOfType<CurrencyUIView>().uiContainer.activeSelf);
            Assert.Equal("The Opera House", Name(view));             // Illust_1: the quest title
            Assert.True(Find<Transform>(view, Slot + "PanelShopLock").gameObject.activeSelf);
            Assert.Equal("200", Find<TextMeshProUGUI>(view, Slot + "PanelShopLock/PnlCost/TextCost").text);
            Assert.True(Find<Transform>(view, "PageCircle/Circle1").gameObject.activeSelf);

            Click(view, "Center/ButtonRight");
            Assert.Equal("?", Name(view));                           // Illust_4: condition false
            Assert.True(Find<Transform>(view, Slot + "ImageStoryLock").gameObject.activeSelf);
            Click(view, "Center/ButtonRight");
            Assert.Equal("The Opera House", Name(view));
            Click(view, "Center/ButtonLeft");
            Assert.Equal("?", Name(view));

            Click(view, "Center/IllustTypeToggle/ToggleLevel");
            Assert.Equal("Grand Foyer", Name(view));                  // Illust_2: the location name
            Assert.False(Find<Transform>(view, "PageCircle/Circle1").gameObject.activeSelf);
        }

        // An unlocked thumbnail opens full screen (currency bar hidden, UI depth pushed, its music on the
        // Entry layer), the close button appears after the fade; closing undoes it all.
        [Fact]
        public void ViewAnUnlockedIllustrationFullScreen()
        {
            Publish(new UnlockIllustCommand { IllustID = "Illust_2" });
            var view = OpenGallery("ToggleLevel");
            var hides = Record<HideCurrencyUICommand>();
            var depth = Record<UIDepthChangedEvent>();
            var music = Record<SetMusicCommand>();
            var clears = Record<ClearMusicCommand>();

            Click(view, "Center/IllustList/Item0");
            Run(0.5f);
            Assert.True(Find<Transform>(view, "/IllustPopup").gameObject.activeSelf);
            Assert.False(Find<Transform>(view, "/IllustPopup/CloseButton").gameObject.activeSelf);
            Assert.Single(hides);
            Assert.Equal(UIDepthChangeType.Push, Assert.Single(depth).UIDepthChangeType);
            Assert.Equal(SoundLayer.Entry, Assert.Single(music).SoundLayer);
            Run(3f);
            Assert.True(Find<Transform>(view, "/IllustPopup/CloseButton").gameObject.activeSelf);

            Click(view, "/IllustPopup/CloseButton");
            Assert.False(Find<Transform>(view, "/IllustPopup").gameObject.activeSelf);
            Assert.Equal(SoundLayer.Entry, Assert.Single(clears).SoundLayer);
            Assert.Equal(UIDepthChangeType.Pop, depth.Last().UIDepthChangeType);
        }

        // Buying a Gold illustration asks with its price; without enough gold the shortage popup shows,
        // with enough the gold is paid and the item is purchased and unlocked.
        [Fact]
        public void BuyAnIllustrationWithGold()
        {
            var view = OpenGallery("ToggleStory");
            var modals = Record<ShowModalPopupCommand>();
            var popups = Record<ShowPredefinedPopupCommand>();
            EncryptedStorage.IncreaseCurrency(150);

            Click(view, "Center/IllustList/Item0");
            Assert.Contains("200", Assert.Single(modals).Footer1);
            TapModalButton(1);                                        // Confirm
            Assert.Equal(PredefinedPopupType.ShortageOfCurrency, Assert.Single(popups).PredefinedPopupType);
            Assert.False(Item(view, "Illust_1").GDEIllustData.isUnlocked);

            EncryptedStorage.IncreaseCurrency(100);
            Click(view, "Center/IllustList/Item0");
            TapModalButton(1);
            Assert.Equal(50, EncryptedStorage.GetCurrency());
            Assert.True(EncryptedStorage.IsNCVMPurchased("Illust_1"));
            Assert.True(Item(view, "Illust_1").IsPurchased);
            Assert.True(Item(view, "Illust_1").GDEIllustData.isUnlocked);
            Assert.False(Find<Transform>(view, Slot + "PanelShopLock").gameObject.activeSelf);
        }

        // A locked item whose condition fails explains how to get it, by acquisition type.
        [Fact]
        public void LockedItemsExplainHowToGetThem()
        {
            var view = OpenFromMenuBar<IllustGalleryUIView>("LeftButtonGroup/ButtonIllustGallery");
            var modals = Record<ShowModalPopupCommand>();
            Click(view, "Center/IllustTypeToggle/ToggleStory");
            Click(view, "Center/ButtonRight");                        // Illust_4 (Ending)
            Click(view, "Center/IllustList/Item0");
            Assert.Equal(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_EndingIllustGuide), modals.Last().Description);

            Click(view, "Center/ButtonRight");                        // Illust_1 (Gold, CurChapter 0)
            Click(view, "Center/IllustList/Item0");
            Assert.Equal(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_QuestIllustGuide), modals.Last().Description);

            Click(view, "Center/IllustTypeToggle/ToggleAchievement");
            Assert.Equal(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Illust_AchievementIllustGuide), modals.Last().Description);
            Assert.Equal(3, modals.Count);
        }

        // UnlockIllustCommand unlocks (Story ones saved); a successful quest end unlocks the first free item
        // whose condition holds, or queues the new-illustration notice for its Gold item; the all-in-one package
        // marks every Gold item purchased and unlocks those whose condition holds.
        [Fact]
        public void GameplayUnlocksIllustrations()
        {
            var view = Gallery();
            Publish(new UnlockIllustCommand { IllustID = "Illust_4" });
            Assert.True(Item(view, "Illust_4").GDEIllustData.isUnlocked);

            var queued = Record<AddActionToMainMenuStatusActionCommand>();
            QuestLog.SetQuestState("Quest_1", QuestState.Success);
            Publish(QuestEnd("Quest_1_3"));
            Assert.True(Item(view, "Illust_2").GDEIllustData.isUnlocked);
            Assert.Empty(queued);

            DialogueLua.SetVariable("CurChapter", 1);
            Publish(QuestEnd("Quest_1_3"));
            Assert.Equal(MainMenuStatusActionType.IllustOpen, Assert.Single(queued).MainMenuStatusActionInfo.MainMenuStatusActionType);
            Assert.False(Item(view, "Illust_1").GDEIllustData.isUnlocked);

            Publish(new PurchasedNCRMProductEvent { RMProductID = "dorvivex.thephantomoftheopera.allinonepackage" });
            Assert.True(Item(view, "Illust_1").IsPurchased);
            Assert.True(Item(view, "Illust_1").GDEIllustData.isUnlocked);
        }

        // ShowIllust(id) in a dialogue shows the illustration at normal speed and holds the sequence until
        // the player closes it; then the image fades out and the dialogue speed (Lua DialogueTimeScale) returns.
        [Fact]
        public void DialogueSequenceShowsAnIllustrationUntilClosed()
        {
            var view = Gallery();
            Run(2f);                                                  // the intro's consent popup has opened by now
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event });
            DialogueLua.SetVariable("DialogueTimeScale", 2);
            Time.timeScale = 2f;

            var sequencer = DialogueManager.PlaySequence("ShowIllust(Illust_2)");
            Run(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Find<Transform>(view, "/IllustPopup").gameObject.activeSelf);
            Run(3f);
            Assert.True(sequencer.IsPlaying);

            Click(view, "/IllustPopup/CloseButton");
            Assert.True(RunUntil(() => !sequencer.IsPlaying, 4f), "sequence ended");
            Assert.False(Find<Transform>(view, "/IllustPopup").gameObject.activeSelf);
            Assert.Equal(2f, Time.timeScale);
        }

        // A data reset locks every illustration again.
        [Fact]
        public void ResetLocksTheGallery()
        {
            var view = Gallery();
            Publish(new UnlockIllustCommand { IllustID = "Illust_2" });
            Publish(new ResetAllDataCommand());
            Assert.False(Item(view, "Illust_2").GDEIllustData.isUnlocked);
        }
    }
}
