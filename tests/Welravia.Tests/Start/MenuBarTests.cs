/*
 * Checks the bottom menu bar's MenuBarUIView: when it is hidden or shown, its achievement badge,
 * the screens its buttons open, and the different button sets shown on the main menu and in a
 * level. Also checks the main-menu button inside a level, with its confirmation and the transition
 * that follows, and the credits opened from the settings screen. Each test reaches its own
 * starting point and then works by tapping objects found under the MenuBar path prefix, asserting
 * right after each tap. GameObject.Find returns only active objects, so a null result is used to
 * mean "not shown".
 */
using System.Linq;
using DoozyUI;
using Host;
using TMPro;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The menu bar (job 3.7), leaving a level through it (3.8) and the credits (3.9).
    public class MenuBarTests : ScreenTest
    {
        [Fact]
        public void MenuBarShowsWithItsBadgesOpensTheScreensAndSwapsItsButtonsInGame()
        {
            // This class has no constructor of its own, so each test that needs the main menu
            // plays to it itself.
            PlayToMainMenu();
            var view = Object.FindObjectOfType<MenuBarUIView>();
            var badge = Find<Transform>(view, "GroupBottomUI/BottomMenuInOut/ImageBackground/LeftButtonGroup/ButtonAchievement/ImageNotice").gameObject;
            var inOut = Find<UIElement>(view, "GroupBottomUI/BottomMenuInOut");
            Assert.Null(GameObject.Find(MenuBar));                                   // hidden on the title: no taps,
            Assert.Null(GameObject.Find("MainMenuScene/Canvas/QuestSelectionScreen_1/UIContainer/ButtonClose"));   // as the
            Assert.Null(GameObject.Find("MainMenuScene/Canvas/ChapterSelectionScreen/UIContainer"));              // hidden screens
            // The notice published while the bar is hidden leaves the badge off; the badge only
            // turns on once quest selection shows the bar.
            Publish(new ShowAchievementUINewNoticeCommand());
            Assert.False(badge.activeSelf);                                          // armed, shown with the bar

            // Entering quest selection shows the bar fully opaque, with its in/out element visible
            // and the badge lit.
            ToQuestSelection();
            Assert.Equal(1f, Find<CanvasGroup>(view, "GroupBottomUI").alpha);
            Assert.True(inOut.isVisible);
            Assert.True(badge.activeSelf);
            Assert.NotNull(GameObject.Find(MenuBar + "RightButtonGroup/ButtonShop"));     // menu: shop and settings,
            Assert.Null(GameObject.Find(MenuBar + "RightButtonGroup/ButtonMainMenu"));    // no "main menu"
            Assert.Equal(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Achievement), GameObject.Find(MenuBar + "LeftButtonGroup/ButtonAchievement/TextName").GetComponent<TextMeshProUGUI>().text);

            var achievements = Record<OpenAchievementUICommand>();
            var galleries = Record<OpenIllustGalleryUICommand>();
            var shops = Record<OpenIAPShopCommand>();
            // One tap on the achievement button both publishes the open command and clears the
            // badge, and the achievement view's container is active right away.
            Tap(MenuBar + "LeftButtonGroup/ButtonAchievement");
            Assert.Single(achievements);
            Assert.False(badge.activeSelf);
            Assert.True(Object.FindObjectOfType<AchievementUIView>().uiContainer.activeSelf);
            Tap(MenuBar + "LeftButtonGroup/ButtonIllustGallery");
            Assert.Equal(IllustType.Level, Assert.Single(galleries).OpenType);
            Tap(MenuBar + "RightButtonGroup/ButtonShop");
            Assert.Single(shops);
            Tap(MenuBar + "RightButtonGroup/ButtonSettings");
            Assert.True(Object.FindObjectOfType<SettingsUIView>().uiContainer.activeSelf);
            Tap(MenuBar + "LeftButtonGroup/ButtonCharacterInfo");
            Assert.True(Object.FindObjectOfType<CharacterInfoUIView>().uiContainer.activeSelf);
            Tap(MenuBar + "LeftButtonGroup/ButtonStoryReview");
            Assert.True(Object.FindObjectOfType<StoryReviewUIView>().uiContainer.activeSelf);

            // The bottom menu button flips UIElement.isVisible on each tap, so two taps bring the
            // bar back to where it started.
            Tap(view, "GroupBottomUI/BottomMenuInOut/ButtonBottomMenu");           // slide the bar in
            Assert.False(inOut.isVisible);
            Tap(view, "GroupBottomUI/BottomMenuInOut/ButtonBottomMenu");
            Assert.True(inOut.isVisible);

            Publish(new HideMenuBarCommand());
            Assert.Null(GameObject.Find(MenuBar));
            // The status is set to Normal before the bar is shown again, so it builds its in-game
            // set: main menu instead of shop and settings.
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });  // in game
            Publish(new ShowMenuBarCommand { ShouldShowDirectly = true, ShouldOutDirectly = true });
            Assert.NotNull(GameObject.Find(MenuBar + "RightButtonGroup/ButtonMainMenu"));
            Assert.Null(GameObject.Find(MenuBar + "RightButtonGroup/ButtonShop"));
            Assert.Null(GameObject.Find(MenuBar + "RightButtonGroup/ButtonSettings"));
        }

        [Fact]
        public void MainMenuButtonInALevelAsksThenLeavesForTheMainMenu()
        {
            PlayToMainMenu();
            // Hall1910 must reach Normal before the pause button is tapped, so the tap lands on
            // the level's HUD.
            TapToStart();                                                            // a new game: Hall1910
            Assert.True(RunUntil(() => Boot.IsSceneLoaded("Level_Hall1910") && GameManager.GameStatus == GameStatus.Normal, 10f), "level did not start");
            var modals = Record<ShowModalPopupCommand>();
            var filters = Record<SetUIColorFilterCommand>();
            var pauses = Record<ClosePauseUICommand>();
            var transitions = Record<SceneTransitionCommand>();
            Tap(LevelUITest.Hud + "ButtonPause");   // the pause popup shows the bar
            // The main-menu button first opens a modal headed by the localized "to main menu" text
            // and publishes no transition.
            Tap(MenuBar + "RightButtonGroup/ButtonMainMenu");
            Assert.Empty(transitions);                                               // asks first
            Assert.Equal(ResourceManager.GetLocalizedText("Local_ToMainMenu"), Assert.Single(modals).Header);
            TapModalButton(1);                                                       // confirm
            // Confirming sets an instant (zero-duration) black filter, closes the pause UI once,
            // hides the bar and publishes a single BlackScreen transition from the level to
            // MainMenuScene. All of this is checked before any frame runs.
            Assert.Equal(0f, Assert.Single(filters).Duration);
            Assert.Equal(Color.black, filters[0].Color);
            Assert.Single(pauses);
            Assert.Null(GameObject.Find(MenuBar));
            var t = Assert.Single(transitions);
            Assert.Equal("Level_Hall1910", t.UnloadSceneName);
            Assert.Equal("MainMenuScene", t.LoadSceneName);
            Assert.Equal(LoadingType.BlackScreen, t.LoadingType);
            Assert.True(RunUntil(Boot.IsMainMenuReached, 10f));
        }

        [Fact]
        public void CreditsShowTheVersionAndTheSupportSectionOnlyInKorean()
        {
            // OpenFromMenuBar opens the settings view through the bar's settings button, and the
            // credits button is on that view.
            var settings = OpenFromMenuBar<SettingsUIView>("RightButtonGroup/ButtonSettings");
            Tap(settings, "PanelBackground/Contents/Center/RightGroupButton/ButtonCredit");
            var view = Object.FindObjectOfType<BaseCreditUIView>();
            Assert.True(view.uiContainer.activeSelf);
            Assert.Equal("3.0.0", Find<TextMeshProUGUI>(view, "ScrollPanel/PnlCreditMenu/Info/TextVersion").text);
            var support = Find<Transform>(view, "ScrollPanel/PnlCreditMenu/Member/Support").gameObject;
            // The support section stays inactive while the language is "en".
            Assert.False(support.activeSelf);                                        // "en"
            // The Dialogue System language is switched to "kr" and LanguageChangedEvent is
            // published. After that event the credits view shows the support section.
            PixelCrushers.DialogueSystem.Localization.Language = "kr";
            Publish(new LanguageChangedEvent());
            Assert.True(support.activeSelf);
            Tap(view, "ButtonClose");
            Assert.False(view.uiContainer.activeSelf);
        }
    }
}
