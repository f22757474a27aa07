/*
 * Drives the running game through the test host to check scene transitions and the loading scene.
 * The constructor brings each test to the main menu first. Each test then follows the same
 * pattern: create recorders for events or commands, publish a SceneTransitionCommand (directly or
 * through Transition), and advance time with Run or RunUntil. It then asserts on which scenes are
 * loaded, GameManager.GameStatus, the recorded messages and objects in the loading or chapter
 * scene. Recorders are created before the publish whose messages they should catch, and some are
 * cleared between steps so index 0 refers to the next transition.
 */
using System.Linq;
using GameDataEditor;
using Host;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// Scene transitions, the loading scene and level set-up/start (the world: Hall1910 and Front1910 of the level
    /// group Opera1910, Stage of the group Opera).
    public class LevelFlowTests : StartTest
    {
        /// <summary>
        /// Every test in this class starts from the main menu, so the first transition always
        /// unloads MainMenuScene or a level entered from it.
        /// </summary>
        public LevelFlowTests() { PlayToMainMenu(); }

        [Fact]
        public void TransitionsNameTheirTypeFadeOutAndGoThroughTheLoadingScene()
        {
            // A transition with an empty LoadSceneName is ignored: after half a second nothing was
            // unloaded and the main menu is still loaded.
            var unloads = Record<UnloadSceneCommand>();
            Publish(new SceneTransitionCommand { UnloadSceneName = "MainMenuScene", LoadSceneName = "" });   // both names required
            Run(0.5f);
            Assert.Empty(unloads);
            Assert.True(Boot.IsSceneLoaded("MainMenuScene"));

            // Hall1910 is entered so that Hall1910 to Front1910 stays inside the level group
            // Opera1910 and counts as LevelToLevel.
            EnterLevel("Hall1910");
            var ends = Record<LevelEndReadyEvent>();
            var filters = Record<SetUIColorFilterCommand>();
            var loads = Record<LoadSceneCommand>();
            // With IsFadeOut set, the status change, the LevelEndReadyEvent Start and the black
            // colour filter are asserted straight after Publish, with no frame run, so they must
            // happen synchronously.
            Publish(new SceneTransitionCommand { UnloadSceneName = "Level_Hall1910", LoadSceneName = "Level_Front1910", IsFadeOut = true,
                SceneSettings = new LevelSceneSettings { prevSceneName = "Level_Hall1910" } });
            Assert.Equal(GameStatus.LevelLoading, GameManager.GameStatus);
            Assert.Equal(LevelEndReadyEventState.Start, Assert.Single(ends).State);
            Assert.Equal(SceneTransitionType.LevelToLevel, ends[0].SceneTransitionType);
            Assert.Equal(0.7f, Assert.Single(filters).Duration);                      // default fade-out
            Assert.Equal(Color.black, filters[0].Color);
            // At 0.5 s the 0.7 s fade is not over. Within the following second (1.5 s in total)
            // the loading scene is requested, the End state is published and Hall1910 is gone.
            Run(0.5f);
            Assert.True(Boot.IsSceneLoaded("Level_Hall1910"));                         // still fading
            Assert.True(RunUntil(() => loads.Count > 0, 1f));
            Assert.Equal(LevelEndReadyEventState.End, ends.Last().State);
            Assert.False(Boot.IsSceneLoaded("Level_Hall1910"));
            // The loading scene gets its own LoadingSceneSettings, which carry both the scene
            // being left and the one to load after it.
            var settings = (LoadingSceneSettings)loads[0].Settings;
            Assert.Equal("LoadingScene", loads[0].SceneName);
            Assert.Equal("Level_Hall1910", settings.prevSceneName);
            Assert.Equal("Level_Front1910", settings.nextSceneName);
            Assert.True(RunUntil(() => Boot.IsSceneLoaded("Level_Front1910") && GameManager.GameStatus == GameStatus.Normal, 10f));

            // Cleared so ends[0] is the event of the next transition. Front1910 belongs to
            // Opera1910 and Stage to Opera, so crossing groups gives WorldToWorld, and the type is
            // known at once after Publish.
            ends.Clear();
            Publish(new SceneTransitionCommand { UnloadSceneName = "Level_Front1910", LoadSceneName = "Level_Stage" });
            Assert.Equal(SceneTransitionType.WorldToWorld, ends[0].SceneTransitionType);   // another level group
        }

        [Fact]
        public void LoadingSceneShowsAHintForAtLeastTwoAndAHalfSecondsOrABlackScreen()
        {
            // Both loading events are recorded so the hint's time on screen can be measured from
            // LoadingStartEvent to LoadingEndEvent.
            var starts = Record<LoadingStartEvent>();
            var ends = Record<LoadingEndEvent>();
            Publish(new SceneTransitionCommand { UnloadSceneName = "MainMenuScene", LoadSceneName = "Level_Hall1910", LoadingType = LoadingType.Hint,
                SceneSettings = new LevelSceneSettings { prevSceneName = "MainMenuScene", playerCharacter = PlayableCharacter.Christine } });
            Assert.True(RunUntil(() => starts.Count > 0, 5f));
            // The clock starts when the loading scene reports its start, so the time the old scene
            // takes to unload is not counted toward the 2.5 s.
            float started = Time.time;
            var view = Find<LoadingSceneRootView>().transform;
            Assert.True(view.Find("PnlMessageLoading/Hint").gameObject.activeInHierarchy);
            Assert.False(view.Find("PnlBlackScreenLoading").gameObject.activeSelf);
            // The shown hint must be one of the three localized texts with keys ending in 1, 2 and
            // 3. It is picked from these, so the test accepts any of them.
            var hints = new[] { 1, 2, 3 }.Select(i => ResourceManager.GetLocalizedText("Local_LoadingMessage_Hint_" + i)).ToList();
            Assert.Contains(view.Find("PnlMessageLoading/Hint/TextHint").GetComponent<TextMeshProUGUI>().text, hints);

            // For example, if loading ends 1 s after the start, the hint still stays until 2.5 s
            // have passed, and only then is LoadingEndEvent recorded.
            Assert.True(RunUntil(() => ends.Count > 0, 10f));
            Assert.True(Time.time - started >= 2.5f, "hint shown " + (Time.time - started) + " s");
            Assert.Equal("Level_Hall1910", ends[0].NextLevel);
            // After LoadingEndEvent the loading scene unloads within a second.
            Assert.True(RunUntil(() => !Boot.IsSceneLoaded("LoadingScene"), 1f));

            ends.Clear();
            starts.Clear();
            // The next transition is published only once the level has fully started.
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 5f));
            // BlackScreen shows the black panel and hides the message panel, and it does not wait
            // for any minimum time.
            Publish(new SceneTransitionCommand { UnloadSceneName = "Level_Hall1910", LoadSceneName = "MainMenuScene", LoadingType = LoadingType.BlackScreen });
            Assert.True(RunUntil(() => starts.Count > 0, 5f));
            started = Time.time;
            view = Find<LoadingSceneRootView>().transform;
            Assert.True(view.Find("PnlBlackScreenLoading").gameObject.activeSelf);
            Assert.False(view.Find("PnlMessageLoading").gameObject.activeSelf);
            Assert.True(RunUntil(() => ends.Count > 0, 5f));
            Assert.True(Time.time - started < 2.5f);                                     // no hint wait
            Assert.Equal("MainMenuScene", ends[0].NextLevel);
        }

        // The loading bar is full once the loading scene unloads.
        [Fact]
        public void LoadingBarIsFullWhenTheLoadingSceneUnloads()
        {
            // Waiting for LoadingStartEvent makes sure the loading scene's view exists before its
            // slider is looked up.
            var starts = Record<LoadingStartEvent>();
            Publish(new SceneTransitionCommand { UnloadSceneName = "MainMenuScene", LoadSceneName = "Level_Hall1910", LoadingType = LoadingType.Hint,
                SceneSettings = new LevelSceneSettings { prevSceneName = "MainMenuScene", playerCharacter = PlayableCharacter.Christine } });
            Assert.True(RunUntil(() => starts.Count > 0, 5f));
            var bar = Find<LoadingSceneRootView>().transform.Find("PnlMessageLoading/LoadingBar").GetComponent<Slider>();
            // The bar's value is sampled inside a SceneLoaderEvent handler on the kernel's event
            // aggregator, at the moment the LoadingScene root reports Unloaded. Expecting exactly
            // { 1f } means a single unload event was seen and the bar was full by then.
            var atUnload = new System.Collections.Generic.List<float>();
            UniRx.ObservableExtensions.Subscribe(uFrameKernel.EventAggregator.GetEvent<SceneLoaderEvent>(),
                e => { if (e.State == SceneState.Unloaded && e.SceneRoot.Name == "LoadingScene") atUnload.Add(bar.value); });
            Assert.True(RunUntil(() => !Boot.IsSceneLoaded("LoadingScene"), 10f));
            Assert.Equal(new[] { 1f }, atUnload);
        }

        // A left level's letter screen no longer answers: one letter fail, one minigame over.
        [Fact]
        public void ALetterFailIsReportedOnceAfterALevelWasLeft()
        {
            // The level is left through a BlackScreen transition to Front1910. The
            // MinigameOverEvent recorder is created only after the new level reaches Normal, so it
            // catches nothing but the responses to the one fail published next.
            EnterLevel("Hall1910");
            Transition("Level_Hall1910", "Level_Front1910", LoadingType.BlackScreen,
                new LevelSceneSettings { prevSceneName = "Level_Hall1910", playerCharacter = PlayableCharacter.Christine });
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 5f), "level did not start");
            var overs = Record<MinigameOverEvent>();
            Publish(new ReadLetterFailEvent());
            Assert.Single(overs);
        }

        [Fact]
        public void ChapterCardShowsTheChapterThenReturnsToTheMainMenu()
        {
            // The recorder also catches the command that Transition itself publishes, so a count
            // of one means the card has not yet asked to leave. The card's own return is therefore
            // transitions[1].
            var transitions = Record<SceneTransitionCommand>();
            Transition("MainMenuScene", "ChapterScene", LoadingType.BlackScreen,
                new ChapterSceneSettings { gdeChapterDirectionData = new GDEChapterDirectionData("ChapterDirection_2") });
            // ChapterDirection is the status while the card is shown. The header is checked 0.1 s
            // later, while it is still inactive before its fade-in.
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.ChapterDirection, 2f));
            Run(0.1f);
            var header = GameObject.Find("ChapterScene/Canvas/ChapterSceneRoot").transform.Find("PnlChapterUI/PnlChapterHeader");
            Assert.False(header.gameObject.activeSelf);                                  // not before its fade-in
            // The number and name texts are already set to the localized texts of chapter 2, the
            // chapter named in the GDE data passed in the settings.
            Assert.Equal(ResourceManager.GetLocalizedText("Local_ChapterNum_2"), header.Find("TextChapterNum").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(ResourceManager.GetLocalizedText("Local_ChapterName_2"), header.Find("TextChapterName").GetComponent<TextMeshProUGUI>().text);
            Run(5.5f);
            Assert.Single(transitions);                                                  // card still showing:
            Assert.True(header.GetComponent<CanvasGroup>().alpha > 0.9f);                // header in after 2 s + 1 s + 2 s
            // Within 6 s more, the card publishes its own BlackScreen transition from ChapterScene
            // back to MainMenuScene, and the main menu is then reached.
            Assert.True(RunUntil(() => transitions.Count > 1, 6f));
            Assert.Equal("ChapterScene", transitions[1].UnloadSceneName);
            Assert.Equal("MainMenuScene", transitions[1].LoadSceneName);
            Assert.Equal(LoadingType.BlackScreen, transitions[1].LoadingType);
            Assert.True(RunUntil(Boot.IsMainMenuReached, 5f));
        }
    }
}
