/*
 * Exercises the path between scenes: boot and its consent popups, the main-menu title, the choice
 * the main menu makes when it is entered again, chapter and quest selection, the quest summary
 * that starts or resumes a quest, and the ending. Saved progress is set up through Dialogue System
 * Lua variables, quest fields and QuestLog states. The main menu is then re-entered, so the
 * screens and buttons are built from that progress. The helpers reload the main menu, tap
 * Quest_1's node in chapter 0 and locate chapter nodes. Recorders are created before the step
 * whose messages they catch.
 */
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
        // The boot reaches the main menu's title screen
        [Fact]
        public void BootPlaysTheConsentChainAndOpensTheMainMenuTitle()
        {
            // The recorders are created before the boot reaches the menu, so they catch its
            // IntroScene to MainMenuScene transition and the title opening.
            var transitions = Record<SceneTransitionCommand>();
            var titles = Record<OpenTitleScreenCommand>();
            var menuStarts = Record<MainMenuStartEvent>();
            Assert.Equal(30, Application.targetFrameRate);

            // PlayToMainMenu returns the names of the popups it tapped through, in the order they
            // appeared.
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
            // The tap-to-start button is hidden at first and appears after 2 s, which is checked
            // at 2.1 s.
            var tap = title.uiContainer.transform.Find("ButtonTapToStart").gameObject;
            Assert.False(tap.activeSelf);
            Run(2.1f);
            Assert.True(tap.activeSelf);                                     // "tap to start" after 2 s

            // The next launch remembers the consents: only the guide popup is asked.
            Boot.Start(DataDir);
            // The consents given on the first launch persist across Boot.Start, so the second run
            // asks for the guide popup only.
            Assert.Equal(new[] { "WelraViaGuidePopup" }, PlayToMainMenu());
        }

        /// The main menu entered again (from another scene), its root view starting over.
        static void ReenterMainMenu()
        {
            // Reloads the main menu over itself so its root view runs its entry choice again from
            // the saved progress. The extra 0.2 s passes before callers assert on the screen that
            // was opened.
            Transition("MainMenuScene", "MainMenuScene");
            Assert.True(RunUntil(Boot.IsMainMenuReached, 5f));
            Run(0.2f);
        }

        /// The modal popup's first button (Start, in the summary's warning).
        const string WarningStart = "DontDestroyObject/PopupCanvas/BaseModalPopupUI/UIContainer/PnlPopupUI/BtnGroup/BtnButton1";

        /// In chapter 0's quest selection the user taps Quest_1's node, the focused one: its summary opens.
        static Transform TapQuestOneNode()
        {
            // Quest_1's node is the focused one in chapter 0, so a single tap opens its summary.
            // The popup's container transform is returned so callers can find its buttons.
            Tap("MainMenuScene/Canvas/QuestSelectionScreen_0/UIContainer/ScrollRect/Viewport/Content/Quest_1/UIContainer");
            return Find<QuestSummaryPopupUIView>().uiContainer.transform;
        }

        [Fact]
        public void LaterMainMenuVisitsOpenTheQuestsOfTheCurrentChapterOrTheChapters()
        {
            PlayToMainMenu();
            var titles = Record<OpenTitleScreenCommand>();
            var quests = Record<OpenQuestSelectionScreenCommand>();
            var chapters = Record<OpenChapterSelectionScreenCommand>();
            var music = Record<SetMusicCommand>();

            // With CurChapter 3, re-entering opens the quest selection of chapter 3 and no chapter
            // selection, and the menu music plays from "NewGame" on the Menu layer.
            DialogueLua.SetVariable("CurChapter", 3);
            ReenterMainMenu();
            Assert.Empty(titles);                                            // not the first visit since launch
            Assert.Equal(3, Assert.Single(quests).Chapter);
            Assert.Empty(chapters);
            Assert.Equal("NewGame", music.Last().PlayPoint);
            Assert.Equal(SoundLayer.Menu, music.Last().SoundLayer);

            // With CurChapter 5, re-entering opens chapter selection focused on chapter 4 instead.
            // The quest recorder still holds only the earlier command.
            DialogueLua.SetVariable("CurChapter", 5);
            ReenterMainMenu();
            Assert.Single(quests);
            Assert.Equal(4, Assert.Single(chapters).FocusChapterNum);
            Assert.Equal(GameStatus.MainMenu, GameManager.GameStatus);
        }

        [Fact]
        public void TapToStartBeginsANewGameOrOpensTheChaptersOnceQuestOneWasPlayed()
        {
            PlayToMainMenu();
            var starts = Record<StartQuestCommand>();
            var chapters = Record<OpenChapterSelectionScreenCommand>();
            // Marking an entry of Quest_1 as completed at least once makes tap-to-start open the
            // chapters instead of a new game. CurChapter 7 is shown focused on chapter 4.
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            DialogueLua.SetVariable("CurChapter", 7);
            TapToStart();
            Assert.Empty(starts);
            Assert.Equal(4, Assert.Single(chapters).FocusChapterNum);       // clamped to 0..4
            Assert.False(Find<TitleScreenView>().uiContainer.activeSelf);   // title closed

            // With the list empty again, the title has to be reopened, because the first tap
            // closed it. Tap-to-start then starts Quest_1 from the beginning with a BlackScreen
            // loading and reaches Hall1910.
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "");
            Publish(new OpenTitleScreenCommand());
            TapToStart();
            var start = Assert.Single(starts);
            Assert.Equal("Quest_1", start.EventDetailInfo.MainName);
            Assert.True(start.StartOver);
            Assert.Equal(LoadingType.BlackScreen, start.LoadingType);
            Assert.True(RunUntil(() => Boot.IsSceneLoaded("Level_Hall1910") && GameManager.GameStatus == GameStatus.Normal, 10f));
        }

        [Fact]
        public void StartingAQuestOverResetsItAndContinuingResumesWhereItWasLeft()
        {
            PlayToMainMenu();
            ReenterMainMenu();                                               // the quests of chapter 0
            var transitions = Record<SceneTransitionCommand>();
            var questStarts = Record<QuestStartEvent>();
            // The saved state is an active quest with entry 1 done, a last scene and a position
            // written as text. Continue turns "(1.0, 2.0, 0.0)" into Vector3(1, 2, 0).
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            QuestLog.SetQuestEntryState("Quest_1", 1, QuestState.Success);
            DialogueLua.SetQuestField("Quest_1", "LastSceneName", "Level_Front1910");
            DialogueLua.SetQuestField("Quest_1", "LastPlayerPosition", "(1.0, 2.0, 0.0)");

            // Continue loads the saved scene with the Hint loading, keeps the quest Active and
            // sets CurChapter to 0. It also sets both quest-name variables to Quest_1 and
            // publishes a QuestStartEvent that does not start over.
            Tap(TapQuestOneNode().Find("ButtonContinue").gameObject);
            var resume = Assert.Single(transitions);
            Assert.Equal("MainMenuScene", resume.UnloadSceneName);
            Assert.Equal("Level_Front1910", resume.LoadSceneName);
            Assert.Equal(LoadingType.Hint, resume.LoadingType);
            var settings = (LevelSceneSettings)resume.SceneSettings;
            Assert.Equal(PlayableCharacter.Christine, settings.playerCharacter);      // StartPlayerCharacter: none saved
            Assert.Equal(new Vector3(1, 2, 0), settings.playerPos.Value);
            Assert.Null(settings.playerPosName);
            Assert.Equal(QuestState.Active, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(0, DialogueLua.GetVariable("CurChapter").AsInt);
            Assert.Equal("Quest_1", DialogueLua.GetVariable("CurQuestMainName").AsString);
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastCompletedQuestMainName").AsString);
            Assert.False(Assert.Single(questStarts).StartOver);
            Assert.True(RunUntil(() => Boot.IsSceneLoaded("Level_Front1910") && GameManager.GameStatus == GameStatus.Normal, 10f));

            Transition("Level_Front1910", "MainMenuScene");
            Assert.True(RunUntil(Boot.IsMainMenuReached, 5f));
            // Start over resets the quest and entry 1 to Unassigned and empties the saved scene
            // and position. It then loads the first entry's level with no player position and
            // publishes a QuestStartEvent that starts over.
            Tap(TapQuestOneNode().Find("ButtonStartOver").gameObject);      // an entry done: Start in the warning
            Tap(WarningStart);
            var fresh = transitions.Last();
            Assert.Equal("Level_Hall1910", fresh.LoadSceneName);                         // Entry_1_Level
            Assert.Null(((LevelSceneSettings)fresh.SceneSettings).playerPos);
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestEntryState("Quest_1", 1));
            Assert.Equal("", DialogueLua.GetQuestField("Quest_1", "LastSceneName").AsString);
            Assert.Equal("", DialogueLua.GetQuestField("Quest_1", "LastPlayerPosition").AsString);
            Assert.True(questStarts.Last().StartOver);
            Assert.True(RunUntil(() => Boot.IsSceneLoaded("Level_Hall1910") && GameManager.GameStatus == GameStatus.Normal, 10f));
        }

        [Fact]
        public void EndingPlaysTheClosingSequenceThenOffersTheCloseButton()
        {
            PlayToMainMenu();
            var starts = Record<EndingSceneStartEvent>();
            var music = Record<SetMusicCommand>();
            var fades = Record<FadeInMusicCommand>();
            // The ending count is read from the deletable user data before the ending starts, and
            // it must have grown by one once EndingSceneStartEvent is seen.
            int endings = new GameDataEditor.GDEUserInfo_DeletableData(GameDataEditor.GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount;
            Transition("MainMenuScene", "EndingScene");
            Assert.True(RunUntil(() => starts.Count > 0, 2f));
            Assert.Equal(GameStatus.Ending, GameManager.GameStatus);
            Assert.Equal("Ending", music.Last().PlayPoint);
            // Entering the ending sets the Ending status and the "Ending" music point with a 4 s
            // music fade-in.
            Assert.Equal(4f, fades.Last().FadeInDuration);
            Assert.Equal(endings + 1, new GameDataEditor.GDEUserInfo_DeletableData(GameDataEditor.GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount);

            var ending = Find<EndingView>().transform;
            var close = ending.Find("ButtonClose").gameObject;
            Assert.Equal("THE END", ending.Find("CenterTitle/MainTitle/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            // The title reads "THE END" at first, and 15 s later it shows the localized project
            // title. At 30 s the close button is still hidden, and it must appear within the
            // following 45 s.
            Run(15f);
            Assert.Equal(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Ending_ProjectTitle_MainTitle),
                ending.Find("CenterTitle/MainTitle/Text").GetComponent<TMPro.TextMeshProUGUI>().text);   // after THE END and the background
            Run(15f);
            Assert.False(close.activeSelf);
            Assert.True(RunUntil(() => close.activeSelf, 45f));   // ~67 s in all, with four credit members
        }

        [Fact]
        public void LeavingTheEndingStopsItsMusicAndReturnsToTheMainMenu()
        {
            PlayToMainMenu();
            Transition("MainMenuScene", "EndingScene");
            var clears = Record<ClearMusicCommand>();
            var ends = Record<EndingSceneEndEvent>();
            var transitions = Record<SceneTransitionCommand>();
            Run(3f);
            // The debug continue button leaves at once (here after 3 s). It clears the Menu music
            // layer, publishes EndingSceneEndEvent and a BlackScreen transition back to the main
            // menu.
            Tap(Find<DebugUIRootView>().transform.Find("BtnDebugContinue").gameObject);   // the debug continue, any time
            Assert.Equal(SoundLayer.Menu, Assert.Single(clears).SoundLayer);
            Assert.Single(ends);
            var t = Assert.Single(transitions);
            Assert.Equal("EndingScene", t.UnloadSceneName);
            Assert.Equal("MainMenuScene", t.LoadSceneName);
            Assert.Equal(LoadingType.BlackScreen, t.LoadingType);
            Assert.True(RunUntil(Boot.IsMainMenuReached, 5f));

            // On the second visit the test waits up to 80 s, more than the full sequence, for the
            // close button. Tapping it hides the button and publishes the second transition out of
            // EndingScene.
            Transition("MainMenuScene", "EndingScene");                        // the close button, once the sequence is over
            var close = Find<EndingView>().transform.Find("ButtonClose").GetComponent<Button>();
            Assert.True(RunUntil(() => close.gameObject.activeSelf, 80f));
            Tap(close.gameObject);
            Assert.False(close.gameObject.activeSelf);
            Assert.Equal(2, transitions.Count(c => c.UnloadSceneName == "EndingScene"));
            Assert.True(RunUntil(Boot.IsMainMenuReached, 5f));
        }

        /// <summary>
        /// Returns the UIContainer of chapter node n in the chapter selection screen;
        /// Transform.Find gives null if no node of that number exists.
        /// </summary>
        static Transform ChapterNode(int n)
        {
            return Find<ChapterSelectionScreenView>().uiContainer.transform.Find("ScrollRect/Viewport/Content/ChapterNode_" + n + "/UIContainer");
        }

        [Fact]
        public void ChapterSelectionFocusesANodeShowsProgressAndOpensTheChaptersQuests()
        {
            PlayToMainMenu();
            // Entries 1 and 3 of Quest_1's three are marked done, 2 of 3 = 66.7%, shown rounded as
            // "67%" on chapter 0's node.
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1,3");   // 2 of Quest_1's 3 entries
            DialogueLua.SetVariable("CurChapter", 5);
            ReenterMainMenu();                                               // opens the chapters, focus on 4
            var quests = Record<OpenQuestSelectionScreenCommand>();
            var screen = Find<ChapterSelectionScreenView>();
            Assert.True(screen.MainMenuRoot.IsActive);                       // shown
            Assert.True(ChapterNode(4).Find("Focused").gameObject.activeSelf);
            Assert.False(ChapterNode(0).Find("Focused").gameObject.activeSelf);
            Assert.Equal("67%", ChapterNode(0).Find("TextChapterProgress").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(ResourceManager.GetLocalizedText("Local_ChapterNum_0"), ChapterNode(0).Find("TextChapterNum").GetComponent<TMPro.TextMeshProUGUI>().text);
            // Node 5 exists but is not interactable and shows empty progress text.
            Assert.False(ChapterNode(5).GetComponent<Button>().interactable);   // chapters 5+ disabled
            Assert.Equal("", ChapterNode(5).Find("TextChapterProgress").GetComponent<TMPro.TextMeshProUGUI>().text);
            var scroll = screen.uiContainer.transform.Find("ScrollRect").GetComponent<ScrollRect>();
            Run(0.5f);
            // Focusing node 4 scrolls the view fully right (normalized 1) within 0.5 s. Focusing
            // node 0 scrolls it back to 0.
            Assert.Equal(1f, scroll.horizontalNormalizedPosition, 2);        // scrolled to the far node 4

            // The first tap on an unfocused node only moves the focus. A second tap on the now
            // focused node opens that chapter's quests and hides the chapter screen.
            Tap(ChapterNode(0).gameObject);                                  // unfocused: focus it
            Assert.True(ChapterNode(0).Find("Focused").gameObject.activeSelf);
            Run(0.5f);
            Assert.Equal(0f, scroll.horizontalNormalizedPosition, 2);        // and back to node 0
            Assert.False(ChapterNode(4).Find("Focused").gameObject.activeSelf);
            Assert.Empty(quests);
            Tap(ChapterNode(0).gameObject);                                  // focused: open its quests
            Assert.Equal(0, Assert.Single(quests).Chapter);
            Assert.False(screen.uiContainer.activeSelf);
        }

        [Fact]
        public void QuestSelectionShowsTheChaptersQuestsFocusesOneAndOpensItsSummary()
        {
            PlayToMainMenu();
            // Entry 1 of Quest_1's three succeeded, 1 of 3 = 33.3%, shown as "33%" on the node.
            QuestLog.SetQuestEntryState("Quest_1", 1, QuestState.Success);   // 1 of 3 entries
            DialogueLua.SetVariable("CurChapter", 0);
            var menuBars = Record<ShowMenuBarCommand>();
            var promotions = Record<OpenPromotionUICommand>();
            var focus = Record<FocusQuestNodeCommand>();
            var summaries = Record<OpenQuestSummaryPopupUICommand>();
            var chapters = Record<OpenChapterSelectionScreenCommand>();
            var hidden = Record<HideMenuBarCommand>();
            ReenterMainMenu();                                               // opens the quests of chapter 0

            var screen = GameObject.Find("MainMenuScene/Canvas/QuestSelectionScreen_0").GetComponent<QuestSelectionScreenView>();
            Assert.True(screen.MainMenuRoot.IsActive);
            // Entering quest selection shows the menu bar directly and focuses Quest_1, and it
            // opens the promotion once.
            Assert.True(Assert.Single(menuBars).ShouldShowDirectly);
            Assert.Single(promotions);                                       // the all-in-one package not bought
            var node = screen.uiContainer.transform.Find("ScrollRect/Viewport/Content/Quest_1/UIContainer");
            Assert.Equal("The Opera House", node.Find("QuestTitle/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("33%", node.Find("QuestProgress/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("Quest_1", Assert.Single(focus).QuestMainName);    // the first node: no quest completed yet

            Tap(node.gameObject);                                            // the focused node: its summary
            Assert.Equal("Quest_1", Assert.Single(summaries).QuestMainName);
            hidden.Clear();                                                  // (the summary hides the bar too)

            // Closing quest selection hides the bar and opens chapter selection focused on the
            // chapter that was shown, here 0.
            Tap(screen.uiContainer.transform.Find("ButtonClose").gameObject);
            Assert.False(screen.uiContainer.activeSelf);
            Assert.Single(hidden);
            Assert.Equal(0, chapters.Last().FocusChapterNum);
        }

        [Fact]
        public void QuestSummaryOffersTheButtonsOfTheQuestsStateAndStartsOrResumesIt()
        {
            PlayToMainMenu();
            // Recording the all-in-one package as purchased before re-entering keeps the promotion
            // from opening.
            EncryptedStorage.AddProductToPurchasedNCRMProductList("dorvivex.thephantomoftheopera.allinonepackage");
            ReenterMainMenu();                                               // the quests of chapter 0, no promotion
            var starts = Record<StartQuestCommand>();
            var modals = Record<ShowModalPopupCommand>();
            var hidden = Record<HideMenuBarCommand>();
            var popup = TapQuestOneNode();                                   // never played
            Func<string, bool> shown = name => popup.Find(name).gameObject.activeSelf;

            Assert.True(popup.gameObject.activeSelf);
            Assert.Single(hidden);
            Assert.Equal("The Opera House", popup.Find("QuestTitle/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal("Find out who haunts the opera house.", popup.Find("QuestDescription/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.True(shown("ButtonStart"));
            Assert.False(shown("ButtonStartOver") || shown("ButtonContinue") || shown("ButtonPurchase"));
            // For a quest never played only Start is shown. It asks nothing, starts the quest over
            // with the Hint loading and hides the menu bar while the summary is open.
            Tap(popup.Find("ButtonStart").gameObject);                                  // nothing done yet: no warning
            Assert.Empty(modals);
            Assert.True(Assert.Single(starts).StartOver);
            Assert.Equal(LoadingType.Hint, starts[0].LoadingType);

            starts.Clear();
            Tap(popup.Find("ButtonClose").gameObject);
            Assert.False(Find<PromotionUIView>().uiContainer.activeSelf);               // the package's owner sees none
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            QuestLog.SetQuestEntryState("Quest_1", 1, QuestState.Success);
            // Because IsCompletedAtLeastOnce is set, the localized completion text is added after
            // the percentage in parentheses, giving "33%(...)".
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", true);
            TapQuestOneNode();                                                           // under way
            Assert.Equal("33%(" + ResourceManager.GetLocalizedText("Local_Completion") + ")", popup.Find("QuestProgress/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.False(shown("ButtonStart"));
            // Once an entry is done, Start is replaced by Start over and Continue. Continue starts
            // without starting over.
            Assert.True(shown("ButtonStartOver") && shown("ButtonContinue"));
            Tap(popup.Find("ButtonContinue").gameObject);
            Assert.False(Assert.Single(starts).StartOver);
            // Start over first shows the localized warning modal and starts nothing. Only its
            // first button, Start, starts the quest over.
            Tap(popup.Find("ButtonStartOver").gameObject);                               // an entry done: warn first
            Assert.Single(starts);
            Assert.Equal(ResourceManager.GetLocalizedText("Local_Warning"), Assert.Single(modals).Header);
            Tap(WarningStart);
            Assert.True(starts.Last().StartOver);
        }
    }
}
