using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// A new game entered as the player does (the main menu, then "tap to start" into Level_Hall1910), and the level's UI
    /// found where the scenes hold it.
    public abstract class LevelUITest : GameTest
    {
        internal const string Hud = "DontDestroyObject/GameHUDCanvas/GameHUDUI/UIContainer/GameHUD/GroupTopUI/";

        protected static T View<T>() where T : BaseUIView { return Object.FindObjectOfType<T>(); }

        protected static bool IsOpen<T>() where T : BaseUIView { return View<T>().uiContainer.activeInHierarchy; }

        protected static T Find<T>(BaseUIView view, string path) where T : Component
        {
            var t = view.uiContainer.transform.Find(path);
            Assert.True(t != null, "no " + path);
            return t.GetComponent<T>();
        }
    }

    public class HudTests : LevelUITest
    {
        // The HUD shows in Normal; a notice lights the pause button's dot; the pause button opens the pause
        // popup with a click sound (status Popup, the HUD hidden by its animator, taking no taps) and clears the dot;
        // closing it shows the HUD again. The hint button is there only once Quest_1's entry 2 was done (not at a new
        // game's start), and asks for the hint popup; it follows that entry after a restart and after Settings -> Reset.
        [Fact]
        public void HudButtonsOpenThePausePopupAndAskForTheHint()
        {
            PlayToLevel();
            var hud = View<GameHUDUIView>();
            var animator = hud.GetComponent<Animator>();
            Assert.True(hud.uiContainer.activeInHierarchy);
            Assert.Null(GameObject.Find(Hud + "ButtonHint"));
            var notice = GameObject.Find(Hud + "ButtonPause/ImageNotice");
            Assert.Null(notice);                                       // switched off
            var hints = Record<ShowHintPopupUICommand>();
            var sounds = Record<PlayUIEffectSoundCommand>();

            Publish(new ShowAchievementUINewNoticeCommand());
            Assert.True(GameObject.Find(Hud + "ButtonPause/ImageNotice") != null);
            Tap(Hud + "ButtonPause");
            Assert.Equal("button", sounds.Single().SoundName);           // the button's click sound
            Assert.True(IsOpen<PauseUIView>());
            Assert.Equal(GameStatus.Popup, GameManager.GameStatus);
            Assert.True(animator.GetBool("HideDirectly"));
            Assert.Null(GameObject.Find(Hud + "ButtonPause/ImageNotice"));
            Run(0.1f);
            Assert.Null(GameObject.Find(Hud + "ButtonPause"));            // the hidden HUD takes no taps

            Tap("_GameSceneRoot/GameUICanvas/PauseUI/UIContainer/ButtonClose");
            Assert.False(IsOpen<PauseUIView>());
            Assert.Equal(GameStatus.Normal, GameManager.GameStatus);
            Assert.True(animator.GetBool("ShowDirectly"));
            Run(0.1f);

            PlayThroughTests.PlayQuest1ToEntry2();
            Tap(Hud + "ButtonHint");
            Assert.Single(hints);

            Boot.Start(DataDir);                                          // a restart
            PlayToMainMenu();
            var hint = View<GameHUDUIView>().uiContainer.transform.Find("GameHUD/GroupTopUI/ButtonHint").gameObject;
            Assert.True(hint.activeSelf);
            TapToStart();                                                 // chapter 0's quests, with the menu bar's Settings
            Tap("MainMenuScene/Canvas/ChapterSelectionScreen/UIContainer/ScrollRect/Viewport/Content/ChapterNode_0/UIContainer");
            var settings = ScreenTest.MenuBar + "RightButtonGroup/ButtonSettings";
            Assert.True(RunUntil(() => GameObject.Find(settings) != null, 2f), "no menu bar");
            Tap(settings);
            Tap("DontDestroyObject/Canvas/SettingsUI/UIContainer/PanelBackground/Contents/Center/LeftGroupButton/ButtonReset");
            Tap("DontDestroyObject/PopupCanvas/BaseModalPopupUI/UIContainer/PnlPopupUI/BtnGroup/BtnButton1");
            Assert.False(hint.activeSelf);
        }

        // The Back key in a level opens the pause popup, showing the current quest's title and the level's name,
        // with the menu bar shown directly.
        [Fact]
        public void BackKeyOpensThePausePopupWithTheQuestAndLevel()
        {
            PlayToLevel();
            var menuBar = Record<ShowMenuBarCommand>();

            Input.PressKey(KeyCode.Escape);
            Run(0.1f);

            var pause = View<PauseUIView>();
            Assert.True(pause.uiContainer.activeInHierarchy);
            Assert.Equal("The Opera House", Find<TextMeshProUGUI>(pause, "Contents/QuestAndLevel/TextQuestName").text);
            Assert.Equal("Grand Foyer", Find<TextMeshProUGUI>(pause, "Contents/QuestAndLevel/TextLevelName").text);
            Assert.True(menuBar.Single().ShouldShowDirectly);
        }
    }
}
