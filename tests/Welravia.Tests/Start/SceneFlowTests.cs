using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The flow between scenes: intro, main menu, loading, levels, chapter card and ending.
    public class SceneFlowTests : StartTest
    {
        // JOBS 1.8, 3.1 (issue 12: the boot reaches the main menu's title screen)
        [Fact]
        public void BootPlaysTheConsentChainAndOpensTheMainMenuTitle()
        {
            var transitions = Record<SceneTransitionCommand>();
            var titles = Record<OpenTitleScreenCommand>();
            var menuStarts = Record<MainMenuStartEvent>();
            Assert.Equal(30, Application.targetFrameRate);

            var tapped = PlayToMainMenu();

            Assert.Equal(new[] { "PrivacyPolicyPopup", "GDPRPopup", "TriggerWarningPopup", "WelraViaGuidePopup" }, tapped);
            var t = Assert.Single(transitions);
            Assert.Equal("IntroScene", t.UnloadSceneName);
            Assert.Equal("MainMenuScene", t.LoadSceneName);
            Assert.Equal(LoadingType.BlackScreen, t.LoadingType);
            Assert.False(Boot.IsSceneLoaded("IntroScene"));
            Assert.True(Boot.IsSceneLoaded("MainMenuScene"));
            Assert.Equal(GameStatus.MainMenu, GameManager.GameStatus);
            Assert.Single(menuStarts);
            Assert.Single(titles);                                           // first visit since launch
            var title = Find<TitleScreenView>();
            Assert.True(title.uiContainer.activeInHierarchy);
            var tap = title.uiContainer.transform.Find("ButtonTapToStart").gameObject;
            Assert.False(tap.activeSelf);
            Run(2.1f);
            Assert.True(tap.activeSelf);                                     // "tap to start" after 2 s

            // The next launch remembers the consents: only the guide popup is asked.
            Boot.Start(DataDir);
            Assert.Equal(new[] { "WelraViaGuidePopup" }, PlayToMainMenu());
        }
    }
}
