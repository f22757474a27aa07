using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using Xunit;

namespace Welravia.Tests
{
    public class DataTests : ScreenTest
    {
        const string DSKey = GameDataService.PLAYER_PREF_DS_DATA_KEY;

        static GDEUserInfo_NonDeletableData UserInfo { get { return new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable); } }
        static GDEUserInfo_DeletableData DeletableInfo { get { return new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable); } }

        // The intro loads the GDE data file; a save writes GDE and the Dialogue System state,
        // announced Ready before Completed, and both come back on a load and after a restart.
        [Fact]
        public void SaveAllThenLoadRestoresDialogueAndGdeStateAlsoAfterRestart()
        {
            List<string> keys;
            Assert.True(GDEDataManager.GetAllDataKeysBySchema(GDESchemaKeys.AchievementItem, out keys));
            Assert.Contains("Achievement_1", keys);

            var order = new List<string>();
            uFrame.Kernel.uFrameKernel.EventAggregator.GetEvent<SaveAllDataEvent>().Subscribe(e => order.Add("All" + e.State));
            uFrame.Kernel.uFrameKernel.EventAggregator.GetEvent<SaveDSDataEvent>().Subscribe(e => order.Add("DS" + e.State));
            DialogueLua.SetVariable("CurChapter", 3);
            DeletableInfo.endingCount = 2;

            Publish(new SaveAllDataCommand());
            Assert.Equal(new[] { "AllReady", "DSReady", "DSCompleted", "AllCompleted" }, order);
            Assert.True(ObscuredPrefs.HasKey(DSKey));

            DialogueLua.SetVariable("CurChapter", 0);
            var loads = Record<LoadAllDataEvent>();
            Publish(new LoadAllDataCommand());
            Assert.Equal(new[] { EventState.Ready, EventState.Completed }, loads.Select(e => e.State));
            Assert.Equal(3, DialogueLua.GetVariable("CurChapter").AsInt);

            Reboot();
            Assert.Equal(3, DialogueLua.GetVariable("CurChapter").AsInt);
            Assert.Equal(2, DeletableInfo.endingCount);
        }

        // A level start autosaves the Dialogue System state only after Quest_1 entry 1 was completed once,
        // and only in the LevelLoaded/EventEnd statuses.
        [Fact]
        public void LevelStartAutosavesOnlyAfterTheFirstEntryAndInLevelStatuses()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Level_Hall1910", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            DialogueLua.SetVariable("CurLevelName", "Hall1910");   // as the level's setup sets it (the pause popup shows its name)
            Run(0.5f);
            var levelStartEnd = new LevelStartReadyEvent { State = LevelStartReadyEventState.End, LevelScene = UnityEngine.Object.FindObjectOfType<LevelScene>() };
            ObscuredPrefs.DeleteKey(DSKey);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.LevelLoaded });
            Publish(levelStartEnd);
            Assert.False(ObscuredPrefs.HasKey(DSKey));

            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            Publish(levelStartEnd);
            Assert.True(ObscuredPrefs.HasKey(DSKey));

            ObscuredPrefs.DeleteKey(DSKey);
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Publish(levelStartEnd);
            Assert.False(ObscuredPrefs.HasKey(DSKey));
        }

        // The Dialogue-System-only save and load.
        [Fact]
        public void SaveAndLoadDialogueStateOnly()
        {
            DialogueLua.SetVariable("CurChapter", 4);
            Publish(new SaveDSDataCommand());
            Assert.True(ObscuredPrefs.HasKey(DSKey));
            DialogueLua.SetVariable("CurChapter", 1);
            Publish(new LoadDSDataCommand());
            Assert.Equal(4, DialogueLua.GetVariable("CurChapter").AsInt);
        }

        // A reset clears progress (GDE deletable data, Dialogue System state and its save) but
        // keeps the device-level user info and the EncryptedStorage currency, whose changes are announced and persist.
        [Fact]
        public void ResetClearsProgressButKeepsUserInfoAndCurrency()
        {
            var changes = Record<EncryptedStorage.CurrencyChangedEvent>();
            EncryptedStorage.IncreaseCurrency(100);
            Assert.False(EncryptedStorage.DecreaseCurrency(150));
            Assert.True(EncryptedStorage.DecreaseCurrency(30));
            Assert.Equal(2, changes.Count);
            Assert.Equal(70, EncryptedStorage.GetCurrency());

            var info = UserInfo;
            info.Language = "fr";
            info.didRateApp = true;
            DeletableInfo.endingCount = 2;
            DialogueLua.SetVariable("CurChapter", 3);
            Publish(new SaveAllDataCommand());

            var dsReset = Record<ResetDSDataEvent>();
            var reset = Record<ResetAllDataEvent>();
            Publish(new ResetAllDataCommand());

            Assert.Equal(new[] { EventState.Ready, EventState.Completed }, reset.Select(e => e.State));
            Assert.Single(dsReset);
            Assert.Equal(0, DeletableInfo.endingCount);
            Assert.Equal("fr", UserInfo.Language);
            Assert.True(UserInfo.didRateApp);
            Assert.Equal(0, DialogueLua.GetVariable("CurChapter").AsInt);
            Assert.False(ObscuredPrefs.HasKey(DSKey));

            Reboot();
            Assert.Equal(70, EncryptedStorage.GetCurrency());
            Assert.Equal(0, DeletableInfo.endingCount);
            Assert.Equal("fr", UserInfo.Language);
        }

        // A save inside a level records the current scene as the current quest's resume scene (the level
        // manager's half; the player's position and character need a player in the level).
        [Fact]
        public void SaveInsideALevelRecordsTheResumeScene()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Level_Hall1910", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            Run(0.5f);
            DialogueLua.SetVariable("CurQuestMainName", "Quest_1");
            DialogueLua.SetVariable("CurSceneName", "Level_Hall1910");
            Publish(new SaveAllDataCommand());
            Assert.Equal("Level_Hall1910", DialogueLua.GetQuestField("Quest_1", "LastSceneName").AsString);
        }

        // GameStartEvent stamps the start time; a save inside a level adds the time played since then.
        [Fact]
        public void PlayingTimeGrowsOnlyWhenSavedInsideALevel()
        {
            DialogueLua.SetVariable("PlayingTime", 10);
            Publish(new GameStartEvent());
            var start = DialogueLua.GetVariable("GameStartTime").AsFloat;
            Assert.True(start > 0f);

            Run(1f);
            Publish(new SaveAllDataCommand());
            Assert.Equal(10f, DialogueLua.GetVariable("PlayingTime").AsFloat);

            UnityEngine.SceneManagement.SceneManager.LoadScene("Level_Hall1910", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            Run(1f);
            Publish(new SaveAllDataCommand());
            var played = DialogueLua.GetVariable("PlayingTime").AsFloat - 10f;
            Assert.InRange(played, 1.9f, 2.5f);
            Assert.True(DialogueLua.GetVariable("GameStartTime").AsFloat > start);
        }

        // Each ending start counts one ending, saved at once; HaveSeenEndingMoreThan reads the count.
        [Fact]
        public void EndingStartCountsEndingsAndSavesThem()
        {
            Assert.False(MMTools.HaveSeenEndingMoreThan(1));
            Publish(new EndingSceneStartEvent());
            Publish(new EndingSceneStartEvent());
            Assert.True(MMTools.HaveSeenEndingMoreThan(2));
            Assert.False(MMTools.HaveSeenEndingMoreThan(3));

            Reboot();
            Assert.Equal(2, DeletableInfo.endingCount);
        }

        // A first start records the app version without patching; after an update the next load runs the
        // migrations newer than the previous version (2.1.1 resets the dialogue speed, 3.0.0 clears the GDE language).
        [Fact]
        public void UpdateFromAnOlderVersionRunsTheNewerMigrationsOnce()
        {
            Assert.Equal("3.0.0", UserInfo.version);
            Assert.False(UserInfo.shouldPatch);

            DialogueLua.SetVariable("DialogueTimeScale", 2);
            Publish(new SaveAllDataCommand());
            var info = UserInfo;
            info.version = "2.1.0";
            info.Language = "de";
            GDEDataManager.Save();

            Reboot();
            Assert.Equal("2.1.0", UserInfo.prevVersion);
            Assert.Equal("3.0.0", UserInfo.version);
            Assert.False(UserInfo.shouldPatch);
            Assert.Equal(1, DialogueLua.GetVariable("DialogueTimeScale").AsFloat);
            Assert.Equal("", UserInfo.Language);

            DialogueLua.SetVariable("DialogueTimeScale", 2);
            Publish(new LoadAllDataCommand());
            Assert.Equal(1, DialogueLua.GetVariable("DialogueTimeScale").AsFloat);
        }
    }
}
