/*
 * Tests the debug canvas and its panels by driving them as a user would. Root waits for the
 * canvas, At resolves widgets by slash path under it, and Open shows the button bar and selects a
 * panel, returning that panel's path prefix. Every test creates its Record lists before the action
 * they watch, because a recorder only captures messages published after it subscribes. The checks
 * then read the recorded commands and events, Lua variables, quest states and GDE records.
 */
using System.Linq;
using Host;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Welravia.Tests
{
    /// The debug canvas the intro adds in a debug build and its panels, reached by tapping its own buttons.
    public class DebugTests : GameTest
    {
        static DebugUIRootView Root()
        {
            // Assigned inside the lambda so the instance found on the last poll is kept after
            // RunUntil returns.
            DebugUIRootView root = null;
            // Fails the test with "no debug canvas" if no DebugUIRootView appears within 5
            // seconds. It polls again on every call, so a helper always works against the current
            // instance.
            Assert.True(RunUntil(() => (root = Object.FindObjectOfType<DebugUIRootView>()) != null, 5f), "no debug canvas");
            return root;
        }

        static GameObject At(string path)
        {
            // Transform.Find also returns inactive children. At can therefore reach hidden
            // widgets, which lets tests assert that a panel is closed. Tap and TypeInto check
            // activeInHierarchy themselves.
            var found = Root().transform.Find(path);
            Assert.True(found != null, "no " + path);
            return found.gameObject;
        }

        static string Text(string path) { return At(path).GetComponent<TextMeshProUGUI>().text; }

        /// Opens the button bar and taps the panel's button in it; returns the panel's container.
        static string Open(string panel)
        {
            // BtnToggleDebug flips the bar, so tapping it unconditionally would hide a bar that is
            // already open. It is tapped only when the bar is hidden.
            if (!Root().DebugBtnContainer.activeSelf) Tap(At("BtnToggleDebug"));
            Tap(At("DebugBtnContainer/BtnSelect" + panel));
            // Lets the player loop run briefly before the caller starts finding and tapping the
            // panel's children.
            Run(0.1f);
            // For example, Open("Data") yields "DataDebugUI/UIContainer/", to which callers append
            // child paths.
            return panel + "DebugUI/UIContainer/";
        }

        [Fact]
        public void IntroAddsOnePersistentDebugCanvasWhoseButtonBarToggles()
        {
            // Taken before the intro runs, so the next assert shows that this same object survived
            // the move to the main menu.
            var root = Root();
            PlayToMainMenu();
            Assert.True(root != null, "debug canvas lost with the intro");
            // Exactly one canvas after the intro, so no second copy was added.
            Assert.Single(Object.FindObjectsOfType<DebugUIRootView>());
            Assert.False(root.DebugBtnContainer.activeSelf);
            Tap(At("BtnToggleDebug"));
            Assert.True(At("DebugBtnContainer/BtnSelectDialogue").activeInHierarchy);
            Tap(At("BtnToggleDebug"));
            Assert.False(root.DebugBtnContainer.activeSelf);
        }

        [Fact]
        public void DialoguePanelEditsChapterCharactersAndEventStates()
        {
            PlayToLevel();
            // All four recorders exist before the panel opens, so every message the panel
            // publishes is counted.
            var chapters = Record<ChangeChapterCommand>();
            var players = Record<SetPlayerCharacterCommand>();
            var changed = Record<DialogueDataChangedFromDebugEvent>();
            var refreshes = Record<RefreshQuestCommand>();
            var p = Open("Dialogue");
            Assert.Equal("Christine", Text(p + "PnlChar/TextChar"));            // filled from Lua
            Assert.Equal("1", At(p + "PnlStatus/InputStatus").GetComponent<UnityEngine.UI.InputField>().text);

            TypeInto(At(p + "PnlCurChapter/InputCurChapter"), "9");             // chapter clamped to -1..5
            TypeInto(At(p + "PnlCurChapter/InputCurChapter"), "-3");
            // Each typed value publishes one ChangeChapterCommand, recorded in typing order.
            Assert.Equal(new[] { 5, -1 }, chapters.Select(c => c.Chapter));
            TypeInto(At(p + "PnlLastCompletedChapterByStoryOrder/InputLastCompletedChapterByStoryOrder"), "2");
            Assert.Equal(2, DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt);

            Tap(At(p + "PnlPlayerChar/BtnRight"));                             // Christine -> Raoul (swapped with the level's Raoul), then back (None skipped)
            Assert.Equal("Raoul", DialogueLua.GetActorField("Player", "PlayerCharacter").AsString);
            // Single shows that the swap leaves exactly one Raoul view in the level rather than
            // adding a second.
            Assert.Single(Object.FindObjectsOfType<BaseCharacterView>(), c => c.BaseCharacter.NameInGame == "Raoul");
            Tap(At(p + "PnlPlayerChar/BtnLeft"));
            Assert.Equal(new[] { PlayableCharacter.Raoul, PlayableCharacter.Christine }, players.Select(c => c.PlayerCharacter));

            Tap(At(p + "PnlChar/BtnRight"));                                   // Christine -> Raoul and back, None skipped
            Assert.Equal("Raoul", Text(p + "PnlChar/TextChar"));
            Tap(At(p + "PnlChar/BtnLeft"));
            Tap(At(p + "PnlChar/BtnLeft"));                                    // the character edited: Raoul
            TypeInto(At(p + "PnlStatus/InputStatus"), "-4");                   // status clamped to 0
            Assert.Equal(0, DialogueLua.GetActorField("Raoul", "Status").AsInt);
            Tap(At(p + "PnlIsPlayer/ToggleIsPlayer"));
            Tap(At(p + "PnlIsUnlocked/ToggleIsUnlocked"));
            Assert.True(DialogueLua.GetActorField("Raoul", "IsPlayer").AsBool);
            Assert.True(DialogueLua.GetActorField("Raoul", "IsUnlocked").AsBool);
            // Counts every Actor-typed change since recording began. Any extra actor event from
            // the earlier taps would also break this count of 3.
            Assert.Equal(3, changed.Count(e => e.DialogueDataType == DialogueDataType.Actor));

            // Switches the event panel to quests before the number is typed.
            Tap(At(p + "PnlEvent/ToggleQuest"));
            TypeInto(At(p + "PnlEvent/InputEvent"), "1");                      // Quest_1: unassigned -> success, every entry
            Tap(At(p + "PnlEventState/BtnRight"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 3));
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastCompletedQuestMainName").AsString);
            // Exactly one quest refresh so far; the entry edit below raises the total to 2.
            Assert.Equal("Quest_1", Assert.Single(refreshes).Argument.MainName);
            Assert.Equal("Quest_1", changed.Last().EventDetailInfo.MainName);

            Tap(At(p + "PnlEventEntryContainer/PnlEntry_2/BtnLeft"));         // entry 2 back to unassigned: the quest is active
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestEntryState("Quest_1", 2));
            Assert.Equal("active", Text(p + "PnlEventState/TextEventState"));
            Assert.Equal(2, refreshes.Count);
        }

        [Fact]
        public void SequenceConsolePlaysTheTypedSequence()
        {
            PlayToMainMenu();
            var messages = Record<EnqueueGameMessageCommand>();
            // Open's prefix plus the field name gives the console's input path; typing ends the
            // edit, which plays the sequence.
            TypeInto(At(Open("SequenceConsole") + "InputSequence"), "Test()");
            Run(0.1f);
            // The recorder was set before typing, so all four messages come from the typed
            // sequence.
            Assert.Equal(4, messages.Count);
        }

        [Fact]
        public void LevelSelectionOffersTheTopLevelLocationsAndJumpsToTheChosenLevel()
        {
            PlayToLevel();
            var p = Open("LevelSelection");
            var container = At(p + "LevelBtnContainer").transform;
            // Enumerating a Transform yields only its direct children, so these are the button
            // names in the list.
            var names = container.Cast<Transform>().Select(t => t.name).ToArray();
            Assert.Contains("BtnFront1910", names);
            Assert.DoesNotContain("BtnLevelGroup_Opera1910", names);                                // names with "_" get none
            // One button for each location in the master database whose name has no underscore.
            Assert.Equal(DialogueManager.MasterDatabase.locations.Count(l => !l.Name.Contains("_")), names.Length);
            Assert.Equal("Front1910", container.Find("BtnFront1910/Text").GetComponent<TextMeshProUGUI>().text);

            // Created after the list checks, so only the transition caused by the tap is recorded.
            var transitions = Record<SceneTransitionCommand>();
            Tap(container.Find("BtnFront1910").gameObject);
            var command = Assert.Single(transitions);
            Assert.Equal("Level_Hall1910", command.UnloadSceneName);
            Assert.Equal(LoadingType.Hint, command.LoadingType);
            Assert.Equal("DEBUG", ((LevelSceneSettings)command.SceneSettings).sceneParameter);
            // Unity's overloaded null check treats destroyed objects as null. This assert
            // therefore proves the canvas object is still alive, not just that the variable was
            // set.
            Assert.False(container.gameObject.activeInHierarchy);                                   // the panel closed
            // Allows up to 20 seconds for the scene swap and the level start.
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal && Object.FindObjectOfType<LevelScene>().sceneName == "Level_Front1910", 20f),
                "the chosen level started");
        }

        [Fact]
        public void DataPanelSavesAndResetsThenReloads()
        {
            PlayToMainMenu();
            var p = Open("Data");
            // The recorders start after Open, so nothing published while opening the panel is
            // counted.
            var saves = Record<SaveAllDataCommand>();
            var resets = Record<ResetAllDataCommand>();
            var loads = Record<LoadAllDataCommand>();
            Tap(At(p + "BtnGameDataSave"));
            Assert.Single(saves);
            Assert.Empty(resets);
            Tap(At(p + "BtnGameDataReset"));
            // The reset carries DebugMode set, and the single load recorded next shows the reset
            // is followed by one reload.
            Assert.True(Assert.Single(resets).DebugMode);
            Assert.Single(loads);
            Tap(At(p + "ButtonClose"));
            // At finds the container even when it is inactive, so its activeSelf can be checked
            // after closing.
            Assert.False(At("DataDebugUI/UIContainer").activeSelf);
        }

        [Fact]
        public void ConvenienceCompletesEveryEventAndStoresTheEndingCount()
        {
            PlayToMainMenu();
            var p = Open("Convenience");
            var illusts = Record<UnlockIllustCommand>();
            var changed = Record<DialogueDataChangedFromDebugEvent>();
            // The location is locked first, so the assert after the tap shows that the button
            // unlocked it.
            DialogueLua.SetLocationField("LevelGroup_Opera1910", "IsUnlocked", false);
            Tap(At(p + "BtnCompleteAllEvent"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 3));
            Assert.True(DialogueLua.GetLocationField("LevelGroup_Opera1910", "IsUnlocked").AsBool);
            Assert.Equal(new[] { "Illust_0", "Illust_1", "Illust_2" }, illusts.ConvertAll(c => c.IllustID).ToArray());
            // A single change event covers the whole batch of completed events.
            Assert.Single(changed);

            TypeInto(At(p + "InputEndingCount"), "2");
            // Reads the GDE record directly to confirm that the typed ending count was stored.
            Assert.Equal(2, new GameDataEditor.GDEUserInfo_DeletableData(GameDataEditor.GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount);
        }

        [Fact]
        public void DebugHudShowsStateAndVersionAndSetsTheTimeScale()
        {
            Root();
            // Gives the HUD 1.2 seconds to fill in its texts, including the FPS readout, before
            // they are read.
            Run(1.2f);
            Assert.Equal("Mode : Play", Text("HudDebugUI/TextMode"));
            Assert.Equal("v" + MMTools.GetGameVersion(), Text("HudDebugUI/TextVersion"));
            Assert.StartsWith("FPS : ", Text("HudDebugUI/TextFPS"));
            PlayToMainMenu();
            Assert.Equal("GameState : MainMenu", Text("HudDebugUI/TextGameState"));
            TypeInto(At("HudDebugUI/InputTimeScale"), "2");
            Assert.Equal(2f, Time.timeScale);
            // Time.timeScale is global, so it is set back to 1 after the check.
            Time.timeScale = 1f;
        }

        [Fact]
        public void DebugContinueFinishesTheEndingOnlyInTheEndingScene()
        {
            PlayToMainMenu();
            var finishes = Record<FinishEndingDirectionCommand>();
            // Tapped at the main menu, this publishes no finish command; only in the ending scene
            // does the tap publish one.
            Tap(At("BtnDebugContinue"));
            Assert.Empty(finishes);
            // Goes straight to the ending scene through the kernel, using the same command a scene
            // change publishes.
            Publish(new SceneTransitionCommand { UnloadSceneName = "MainMenuScene", LoadSceneName = "EndingScene", LoadingType = LoadingType.BlackScreen });
            // Waits until the ending scene is loaded and the loading scene is gone, so the button
            // acts in the ending itself.
            Assert.True(RunUntil(() => Boot.IsSceneLoaded("EndingScene") && !Boot.IsSceneLoaded("LoadingScene"), 10f), "no ending");
            Tap(At("BtnDebugContinue"));
            Assert.Single(finishes);
            Assert.True(RunUntil(Boot.IsMainMenuReached, 10f), "the ending did not return to the main menu");
        }
    }
}
