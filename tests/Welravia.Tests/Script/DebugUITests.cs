using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class DebugUITests : GameTest
    {
        static T Control<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

        // JOBS 23.3
        [Fact]
        public void SequenceConsolePlaysTheTypedSequence()
        {
            var messages = Record<EnqueueGameMessageCommand>();
            var view = new GameObject("SequenceConsole").AddComponent<SequenceConsoleDebugUIView>();
            view.sequenceInputField = Control<InputField>("Input");
            Run(0.1f);
            view.sequenceInputField.onEndEdit.Invoke("Test()");
            Run(0.1f);
            Assert.Equal(4, messages.Count);
        }

        // JOBS 23.7
        [Fact]
        public void DataPanelSavesAndResetsThenReloads()
        {
            var view = new GameObject("Data").AddComponent<DataDebugUIView>();
            view.btnGameDataSave = Control<Button>("Save");
            view.btnGameDataReset = Control<Button>("Reset");
            view.btnCurrencyReset = Control<Button>("Currency");
            view.btnAllSavedProductInEncryptedStorageReset = Control<Button>("Products");
            Run(0.1f);
            var saves = Record<SaveAllDataCommand>();
            var resets = Record<ResetAllDataCommand>();
            var loads = Record<LoadAllDataCommand>();
            view.btnGameDataSave.onClick.Invoke();
            Assert.Single(saves);
            Assert.Empty(resets);
            view.btnGameDataReset.onClick.Invoke();
            Assert.True(Assert.Single(resets).DebugMode);
            Assert.Single(loads);
        }

        // JOBS 23.8
        [Fact]
        public void ConvenienceCompletesEveryEventAndStoresTheEndingCount()
        {
            var view = new GameObject("Convenience").AddComponent<ConvenienceDebugUIView>();
            view.allIAPEventUnlockButton = Control<Button>("IAP");
            view.completeAllEventButton = Control<Button>("CompleteAll");
            view.endingCountInputField = Control<InputField>("EndingCount");
            view.showLogToggle = Control<Toggle>("ShowLog");
            Run(0.1f);
            var illusts = Record<UnlockIllustCommand>();
            var changed = Record<DialogueDataChangedFromDebugEvent>();
            DialogueLua.SetLocationField("LevelGroup_Opera1910", "IsUnlocked", false);
            view.completeAllEventButton.onClick.Invoke();
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Success, QuestLog.GetQuestEntryState("Quest_1", 3));
            Assert.True(DialogueLua.GetLocationField("LevelGroup_Opera1910", "IsUnlocked").AsBool);
            Assert.Equal(new[] { "Illust_0", "Illust_1", "Illust_2" }, illusts.ConvertAll(c => c.IllustID).ToArray());
            Assert.Single(changed);

            view.endingCountInputField.onEndEdit.Invoke("2");
            Assert.Equal(2, new GameDataEditor.GDEUserInfo_DeletableData(GameDataEditor.GDEItemKeys.UserInfo_Deletable_UserInfoDeletable).endingCount);
        }

        // JOBS 23.9
        [Fact]
        public void DebugHudShowsStateAndVersionAndSetsTheTimeScale()
        {
            var go = new GameObject("Hud");
            go.SetActive(false);
            var view = go.AddComponent<HudDebugUIView>();
            view.timeScaleInputField = Control<InputField>("TimeScale");
            view.textMode = Control<TextMeshProUGUI>("Mode");
            view.textGameState = Control<TextMeshProUGUI>("State");
            view.textFPS = Control<TextMeshProUGUI>("FPS");
            view.textVersion = Control<TextMeshProUGUI>("Version");
            go.SetActive(true);
            Run(1.2f);
            Assert.Equal("Mode : Play", view.textMode.text);
            Assert.Equal("v" + MMTools.GetGameVersion(), view.textVersion.text);
            Assert.StartsWith("FPS : ", view.textFPS.text);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            Assert.Equal("GameState : Popup", view.textGameState.text);
            view.timeScaleInputField.onEndEdit.Invoke("2");
            Assert.Equal(2f, Time.timeScale);
            Time.timeScale = 1f;
        }

        // JOBS 23.10
        [Fact]
        public void DebugContinueFinishesTheEndingOnlyInTheEndingScene()
        {
            var finishes = Record<FinishEndingDirectionCommand>();
            var button = new GameObject("DebugContinue").AddComponent<DebugContinue>();
            button.OnContinueClick();
            Assert.Empty(finishes);
            new GameObject("Ending").tag = "EndingScene";
            button.OnContinueClick();
            Assert.Single(finishes);
        }
    }
}
