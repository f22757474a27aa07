using System.Collections.Generic;
using System.Linq;
using Host;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    /// The debug canvas the intro adds and the debug panels (JOBS 23.x), on a booted game.
    public class DebugTests : GameTest
    {

        /// Gives each null Button/Toggle/InputField field of the panel a child control of that name, as its prefab does.
        static void Controls(Component view)
        {
            foreach (var f in view.GetType().GetFields())
                if (f.GetValue(view) == null && (f.FieldType == typeof(Button) || f.FieldType == typeof(Toggle) || f.FieldType == typeof(InputField)))
                    f.SetValue(view, Scenes.Child(view.gameObject, f.Name).AddComponent(f.FieldType));
        }

        static Transform Panel(Component view, string name, params string[] texts)
        {
            var panel = Scenes.Child(view.gameObject, name);
            foreach (var text in texts) Scenes.Child<TextMeshProUGUI>(panel, text);
            return panel.transform;
        }

        // JOBS 23.1
        [Fact]
        public void IntroAddsOnePersistentDebugCanvasWhoseButtonBarToggles()
        {
            DebugUIRootView root = null;
            Assert.True(RunUntil(() => (root = Object.FindObjectOfType<DebugUIRootView>()) != null, 5f), "no debug canvas");
            while (true)   // agree to each consent popup until the main menu
            {
                Button button = null;
                Assert.True(RunUntil(() => Boot.IsMainMenuReached() || (button = Boot.OpenConsentButton()) != null, 20f), "stuck in the intro");
                if (button == null) break;
                Run(0.5f);
                button.onClick.Invoke();
            }
            Assert.True(root != null, "debug canvas lost with the intro");
            Assert.Single(Object.FindObjectsOfType<DebugUIRootView>());
            var shown = root.DebugBtnContainer.activeSelf;
            root.OnToggleDebugBtnContainer();
            Assert.Equal(!shown, root.DebugBtnContainer.activeSelf);
            root.OnToggleDebugBtnContainer();
            Assert.Equal(shown, root.DebugBtnContainer.activeSelf);
        }

        // JOBS 23.2
        [Fact]
        public void DialoguePanelEditsChapterCharactersAndEventStates()
        {
            var go = new GameObject("DialogueDebugUI");
            go.SetActive(false);
            var view = go.AddComponent<DialogueDebugUIView>();
            view.pnlLevel = Panel(view, "PnlLevel", "TextLevel");
            view.pnlPlayerChar = Panel(view, "PnlPlayerChar", "TextPlayerChar");
            view.pnlChar = Panel(view, "PnlChar", "TextChar");
            view.pnlEventState = Panel(view, "PnlEventState", "TextEvent", "TextEventState");
            view.pnlItemContainer = Panel(view, "PnlItem", "Item_0", "Item_1", "Item_2", "Item_3", "Item_4");
            view.toggleItemContainer = Enumerable.Range(0, 5).Select(i => view.pnlItemContainer.GetChild(i).gameObject.AddComponent<Toggle>()).ToArray();
            view.pnlEventEntryContainer = Panel(view, "PnlEntries", "PnlEntry_1/TextEventEntryState", "PnlEntry_2/TextEventEntryState", "PnlEntry_3/TextEventEntryState");
            view.btnEventEntryStateContainer = Enumerable.Range(1, 3).Select(i => new DialogueDebugUIView.LeftRightButton
            {
                btnLeft = Scenes.Child<Button>(go, "PnlEntries/PnlEntry_" + i + "/Left"), btnRight = Scenes.Child<Button>(go, "PnlEntries/PnlEntry_" + i + "/Right"),
            }).ToArray();
            Controls(view);
            go.SetActive(true);
            Run(0.1f);
            var chapters = Record<ChangeChapterCommand>();
            var players = Record<SetPlayerCharacterCommand>();
            var changed = Record<DialogueDataChangedFromDebugEvent>();
            var refreshes = Record<RefreshQuestCommand>();
            view.Show();
            Assert.Equal("Christine", view.pnlChar.Find("TextChar").GetComponent<TextMeshProUGUI>().text);   // filled from Lua
            Assert.Equal("1", view.inputStatus.text);

            view.inputCurChapter.onEndEdit.Invoke("9");                     // chapter clamped to -1..5
            view.inputCurChapter.onEndEdit.Invoke("-3");
            Assert.Equal(new[] { 5, -1 }, chapters.Select(c => c.Chapter));
            view.inputLastCompletedChapterByStoreOrder.onEndEdit.Invoke("2");
            Assert.Equal(2, DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt);

            view.btnRightPlayerChar.onClick.Invoke();                       // Christine -> Raoul, then back (None skipped)
            Assert.Equal("Raoul", DialogueLua.GetActorField("Player", "PlayerCharacter").AsString);
            view.btnLeftPlayerChar.onClick.Invoke();
            Assert.Equal(new[] { PlayableCharacter.Raoul, PlayableCharacter.Christine }, players.Select(c => c.PlayerCharacter));

            view.btnLeftChar.onClick.Invoke();                              // the character edited: Raoul
            view.inputStatus.onEndEdit.Invoke("-4");                        // status clamped to 0
            Assert.Equal(0, DialogueLua.GetActorField("Raoul", "Status").AsInt);
            view.toggleIsPlayer.isOn = true;                                // the user ticks both
            view.toggleIsUnlocked.isOn = true;
            Assert.True(DialogueLua.GetActorField("Raoul", "IsPlayer").AsBool);
            Assert.True(DialogueLua.GetActorField("Raoul", "IsUnlocked").AsBool);
            Assert.Equal(3, changed.Count(e => e.DialogueDataType == DialogueDataType.Actor));

            view.toggleQuest.isOn = true;
            view.inputEvent.onEndEdit.Invoke("1");                          // Quest_1: unassigned -> success, every entry
            view.btnRightEventState.onClick.Invoke();
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 3));
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastCompletedQuestMainName").AsString);
            Assert.Equal("Quest_1", Assert.Single(refreshes).Argument.MainName);
            Assert.Equal("Quest_1", changed.Last().EventDetailInfo.MainName);

            view.btnEventEntryStateContainer[1].btnLeft.onClick.Invoke();   // entry 2 back to unassigned: the quest is active
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestEntryState("Quest_1", 2));
            Assert.Equal("active", view.pnlEventState.Find("TextEventState").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(2, refreshes.Count);
        }

        // JOBS 23.5
        [Fact]
        public void LevelSelectionOffersTheTopLevelLocationsAndJumpsToTheChosenLevel()
        {
            Run(1f);
            Publish(new SceneTransitionCommand
            {
                UnloadSceneName = "IntroScene", LoadSceneName = "Level_Hall1910", LoadingType = LoadingType.BlackScreen,
                SceneSettings = new LevelSceneSettings { prevSceneName = "IntroScene" }
            });
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal, 20f), "level started");
            var view = new GameObject("LevelSelectionDebugUI").AddComponent<LevelSelectionDebugUIView>();
            view.LevelBtnContainer = new GameObject("LevelBtnContainer").transform;
            Run(0.1f);
            var names = view.LevelBtnContainer.Cast<Transform>().Select(t => t.name).ToArray();
            Assert.Contains("BtnFront1910", names);
            Assert.DoesNotContain("BtnLevelGroup_Opera1910", names);                                // names with "_" get none
            Assert.Equal(DialogueManager.MasterDatabase.locations.Count(l => !l.Name.Contains("_")), names.Length);
            Assert.Equal("Front1910", view.LevelBtnContainer.Find("BtnFront1910/Text").GetComponent<TextMeshProUGUI>().text);

            var transitions = Record<SceneTransitionCommand>();
            view.Show();
            view.LevelBtnContainer.Find("BtnFront1910").GetComponent<Button>().onClick.Invoke();
            var command = Assert.Single(transitions);
            Assert.Equal("Level_Hall1910", command.UnloadSceneName);
            Assert.Equal("Level_Front1910", command.LoadSceneName);
            Assert.Equal(LoadingType.Hint, command.LoadingType);
            Assert.Equal("DEBUG", ((LevelSceneSettings)command.SceneSettings).sceneParameter);
            Assert.False(view.LevelSelectionDebugUI.IsActive);                    // the panel closed
            Assert.True(RunUntil(() => GameManager.GameStatus == GameStatus.Normal && Object.FindObjectOfType<LevelScene>().sceneName == "Level_Front1910", 20f),
                "the chosen level started");
        }
    }
}
