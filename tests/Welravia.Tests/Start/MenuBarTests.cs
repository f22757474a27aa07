using System.Linq;
using DoozyUI;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The menu bar (job 3.7), leaving a level through it (3.8) and the credits (3.9).
    public class MenuBarTests : StartTest
    {
        const string Bar = "GroupBottomUI/BottomMenuInOut/";
        const string Left = Bar + "ImageBackground/LeftButtonGroup/";
        const string Right = Bar + "ImageBackground/RightButtonGroup/";

        /// The menu bar UI with the children its view finds by path: the two Doozy elements (show/hide, in/out), the
        /// toggle button, the screen buttons with their labels and "new" badges.
        static MenuBarUIView AddMenuBar()
        {
            var go = new GameObject("MenuBarUI");
            var container = Scenes.Child(go, "UIContainer");
            Scenes.Child<UIElement>(container, "GroupBottomUI").gameObject.AddComponent<CanvasGroup>();
            Scenes.Child<UIElement>(container, Bar);
            Scenes.Child<Button>(container, Bar + "ButtonBottomMenu");
            Scenes.Child<Image>(container, Left);
            foreach (var name in new[] { "ButtonCharacterInfo", "ButtonStoryReview", "ButtonAchievement", "ButtonIllustGallery" })
            {
                Scenes.Child<TextMeshProUGUI>(container, Left + name + "/TextName");
                Scenes.Child(container, Left + name + "/ImageNotice").SetActive(false);
                Scenes.Child<Button>(container, Left + name);
            }
            foreach (var name in new[] { "ButtonSettings", "ButtonMainMenu", "ButtonShop" })
            {
                Scenes.Child<TextMeshProUGUI>(container, Right + name + "/TextName");
                Scenes.Child<Button>(container, Right + name);
            }
            go.SetActive(false);                                                     // its container set before Awake
            var view = go.AddComponent<MenuBarUIView>();
            view.uiContainer = container;
            go.SetActive(true);
            Run(0.1f);
            return view;
        }

        static Button ButtonOf(MenuBarUIView view, string path) { return view.uiContainer.transform.Find(path).GetComponent<Button>(); }

        // JOBS 3.7
        [Fact]
        public void MenuBarShowsWithItsBadgesOpensTheScreensAndSwapsItsButtonsInGame()
        {
            PlayToMainMenu();
            var view = AddMenuBar();
            var group = view.uiContainer.transform.Find("GroupBottomUI");
            var inOut = group.Find("BottomMenuInOut").GetComponent<UIElement>();
            var badge = view.uiContainer.transform.Find(Left + "ButtonAchievement/ImageNotice").gameObject;
            var achievements = Record<OpenAchievementUICommand>();
            var galleries = Record<OpenIllustGalleryUICommand>();
            var shops = Record<OpenIAPShopCommand>();
            var settings = Record<OpenSettingsUICommand>();
            Assert.Equal(0f, group.GetComponent<CanvasGroup>().alpha);               // hidden at first

            Publish(new ShowAchievementUINewNoticeCommand());
            Assert.False(badge.activeSelf);                                          // armed, shown with the bar
            Publish(new ShowMenuBarCommand { ShouldShowDirectly = true, ShouldOutDirectly = true });
            Assert.Equal(1f, group.GetComponent<CanvasGroup>().alpha);
            Assert.True(group.GetComponent<UIElement>().isVisible && inOut.isVisible);
            Assert.True(badge.activeSelf);
            Assert.True(ButtonOf(view, Right + "ButtonShop").gameObject.activeSelf);     // menu: shop and settings,
            Assert.False(ButtonOf(view, Right + "ButtonMainMenu").gameObject.activeSelf); // no "main menu"

            ButtonOf(view, Left + "ButtonAchievement").onClick.Invoke();
            Assert.Single(achievements);
            Assert.False(badge.activeSelf);
            ButtonOf(view, Left + "ButtonIllustGallery").onClick.Invoke();
            Assert.Equal(IllustType.Level, Assert.Single(galleries).OpenType);
            ButtonOf(view, Right + "ButtonShop").onClick.Invoke();
            ButtonOf(view, Right + "ButtonSettings").onClick.Invoke();
            Assert.Single(shops);
            Assert.Single(settings);

            ButtonOf(view, Bar + "ButtonBottomMenu").onClick.Invoke();              // slide the bar in
            Assert.False(inOut.isVisible);
            ButtonOf(view, Bar + "ButtonBottomMenu").onClick.Invoke();
            Assert.True(inOut.isVisible);

            Publish(new HideMenuBarCommand());
            Assert.Equal(0f, group.GetComponent<CanvasGroup>().alpha);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });  // in game
            Assert.True(ButtonOf(view, Right + "ButtonMainMenu").gameObject.activeSelf);
            Assert.False(ButtonOf(view, Right + "ButtonShop").gameObject.activeSelf);
            Assert.False(ButtonOf(view, Right + "ButtonSettings").gameObject.activeSelf);
        }

        // JOBS 3.8
        [Fact]
        public void MainMenuButtonInALevelAsksThenLeavesForTheMainMenu()
        {
            PlayToMainMenu();
            EnterLevel("Hall1910");
            var view = AddMenuBar();
            var modals = Record<ShowModalPopupCommand>();
            var filters = Record<SetUIColorFilterCommand>();
            var pauses = Record<ClosePauseUICommand>();
            var transitions = Record<SceneTransitionCommand>();
            Publish(new ShowMenuBarCommand { ShouldShowDirectly = true, ShouldOutDirectly = true });

            ButtonOf(view, Right + "ButtonMainMenu").onClick.Invoke();
            Assert.Empty(transitions);                                               // asks first
            Assert.Equal(ResourceManager.GetLocalizedText("Local_ToMainMenu"), Assert.Single(modals).Header);
            modals[0].Button1Callback();                                             // confirm
            Assert.Equal(0f, Assert.Single(filters).Duration);
            Assert.Equal(Color.black, filters[0].Color);
            Assert.Single(pauses);
            Assert.Equal(0f, view.uiContainer.transform.Find("GroupBottomUI").GetComponent<CanvasGroup>().alpha);
            var t = Assert.Single(transitions);
            Assert.Equal("Level_Hall1910", t.UnloadSceneName);
            Assert.Equal("MainMenuScene", t.LoadSceneName);
            Assert.Equal(LoadingType.BlackScreen, t.LoadingType);
            Assert.True(RunUntil(Boot.IsMainMenuReached, 10f));
        }

        // JOBS 3.9
        [Fact]
        public void CreditsShowTheVersionAndTheSupportSectionOnlyInKorean()
        {
            PlayToMainMenu();
            var go = new GameObject("BaseCreditUI");
            var container = Scenes.Child(go, "UIContainer");
            Scenes.Child<TextMeshProUGUI>(container, "ScrollPanel/PnlCreditMenu/Info/TextVersion");
            var support = Scenes.Child(container, "ScrollPanel/PnlCreditMenu/Member/Support");
            Scenes.Child<Button>(container, "ButtonClose");
            container.SetActive(false);
            go.SetActive(false);
            var view = go.AddComponent<BaseCreditUIView>();
            view.uiContainer = container;
            go.SetActive(true);
            Run(0.1f);

            Publish(new OpenCreditCommand());
            Assert.True(container.activeSelf);
            Assert.Equal("3.0.0", container.transform.Find("ScrollPanel/PnlCreditMenu/Info/TextVersion").GetComponent<TextMeshProUGUI>().text);
            Assert.False(support.activeSelf);                                        // "en"
            PixelCrushers.DialogueSystem.Localization.Language = "kr";
            Publish(new LanguageChangedEvent());
            Assert.True(support.activeSelf);
            container.transform.Find("ButtonClose").GetComponent<Button>().onClick.Invoke();
            Assert.False(container.activeSelf);
        }
    }
}
