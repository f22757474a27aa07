/*
 * Runs one-time save-data migrations when an ExecutePatchCommand is published.
 * OnExecutePatchCommand reads the non-deletable user info record and, only if its shouldPatch flag
 * is set, runs the version patches in ascending threshold order, picking each one by comparing the
 * stored prevVersion with the threshold. Patches that change Dialogue System Lua state set
 * _shouldSaveDSData, and the save data is then written to ObscuredPrefs once, after all patches.
 * Clearing shouldPatch and saving the game data keeps the same migrations from running again.
 */
namespace Welravia
{
    using UnityEngine;
    using UniRx;
    using System;
    using System.IO;
    using System.Diagnostics;
    using Debug = UnityEngine.Debug;
    using uFrame.IOC;
    using uFrame.Kernel;
    using GameDataEditor;
    using CodeStage.AntiCheat.ObscuredTypes;
    using PixelCrushers.DialogueSystem;
    using Welravia;


    /// <summary>
    /// This class is a wrapper for the the 'PatchService' service.  User code should never modify
    /// this code.  Any modifications will be overwritten the next time the code is generated.
    /// </summary>
    public class PatchService : global::Welravia.PatchServiceBase
    {
        /// <summary>
        /// ObscuredPrefs key that holds the serialized Dialogue System save data. ExecutePatch120
        /// writes it directly, and OnExecutePatchCommand writes it when _shouldSaveDSData is set.
        /// </summary>
        private const string DialogueSaveDataPrefKey = "PlayerPrefKey_DSData";
        /// <summary>
        /// Relative path given to MMTools.GetPathForDocumentsFile. Patches 1.2.0 and 1.2.1 delete
        /// the file at that path.
        /// </summary>
        private const string OldSaveDataFile = "/Resources/Data/SaveData.txt";

        /// <summary>
        /// Set by patches that change quest fields or Lua variables, and reset only after the save
        /// data has been written.
        /// </summary>
        private bool _shouldSaveDSData;

        /// <summary>
        /// This function will setup the service instance.  This is a logical equivalent
        /// to a constructor.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
                // DisposeWith ties the subscription to this service, so it ends when the service
                // is disposed.
                this.OnEvent<ExecutePatchCommand>().Subscribe(_ =>
                {
                    OnExecutePatchCommand();
                }).DisposeWith(this);
        }

        private void OnExecutePatchCommand()
        {
            var userInfo = new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
            Debug.LogFormat("prevVersion : {0} version : {1}, shouldPatch : {2}",
                userInfo.prevVersion, userInfo.version, userInfo.shouldPatch);

            // Returning here leaves all data and the flag as they are.
            if (!userInfo.shouldPatch)
                return;

            string prevVersion = userInfo.prevVersion;

            // These are separate ifs, not else-ifs, so one call can run several patches. If
            // CompareVersion orders versions numerically, a prevVersion of 2.1.1 skips the first
            // four checks and runs 2.1.2, 2.1.7 and 3.0.0.
            if (MMTools.CompareVersion(prevVersion, "1.2.0") < 0)
                ExecutePatch120();
            if (MMTools.CompareVersion(prevVersion, "1.2.1") < 0)
                ExecutePatch121();
            if (MMTools.CompareVersion(prevVersion, "2.0.0") < 0)
                ExecutePatch200();
            if (MMTools.CompareVersion(prevVersion, "2.1.1") < 0)
                ExecutePatch211();
            if (MMTools.CompareVersion(prevVersion, "2.1.2") < 0)
                ExecutePatch212();
            if (MMTools.CompareVersion(prevVersion, "2.1.7") < 0)
                ExecutePatch217();
            if (MMTools.CompareVersion(prevVersion, "3.0.0") < 0)
                ExecutePatch300();

            // The flag is cleared before GDEDataManager.Save, so the save that follows also stores
            // the cleared flag.
            userInfo.shouldPatch = false;
            GDEDataManager.Save();

            if (_shouldSaveDSData)
            {
                ObscuredPrefs.SetString(DialogueSaveDataPrefKey, PersistentDataManager.GetSaveData());
                _shouldSaveDSData = false;
            }
        }

        private void ExecutePatch300()
        {
            Debug.Log("ExecutePatch300");
            ApplyChapter4Chapter5PackageToAllInOnePackageBuyer();
            TransferOldMapToNewMap();
            DeleteGDELanguageData();
            UnlockQuest38();
        }

        private void ExecutePatch217()
        {
            Debug.Log("ExecutePatch217");
            // The quest must be active, with entry 4 succeeded and entry 5 still unassigned. Only
            // then is the saved position changed.
            bool isStuckAtStage = QuestLog.GetQuestState("Quest_22") == QuestState.Active
                                  && QuestLog.GetQuestEntryState("Quest_22", 4) == QuestState.Success
                                  && QuestLog.GetQuestEntryState("Quest_22", 5) == QuestState.Unassigned;
            if (!isStuckAtStage)
                return;

            string lastSceneName = DialogueLua.GetQuestField("Quest_22", "LastSceneName").AsString;
            if (string.Equals(lastSceneName, "Level_Stage"))
            {
                // The saved player position for this quest is replaced with fixed coordinates, in
                // the same text form as other vector values.
                DialogueLua.SetQuestField("Quest_22", "LastPlayerPosition", "(6.0,0.0,-12.7)");
                _shouldSaveDSData = true;
            }
        }

        private void ExecutePatch212()
        {
            Debug.Log("ExecutePatch212");
            int lastCompletedChapter = DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt;

            // Only two saved values are remapped: -1 becomes 0 when Quest_1 is done but Quest_6 is
            // not, and 2 becomes 3 when Quest_37 is done. Any other value stays unchanged.
            if (EventTools.IsEventCompletedAtLeastOnce("Quest_1")
                && !EventTools.IsEventCompletedAtLeastOnce("Quest_6")
                && lastCompletedChapter == -1)
            {
                DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 0);
            }
            else if (EventTools.IsEventCompletedAtLeastOnce("Quest_37") && lastCompletedChapter == 2)
            {
                DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 3);
            }

            // The flag is set even when neither branch changed the variable, so the save data is
            // rewritten anyway.
            _shouldSaveDSData = true;
        }

        private void ExecutePatch211()
        {
            Debug.Log("ExecutePatch211");
            DialogueLua.SetVariable("DialogueTimeScale", 1f);
            _shouldSaveDSData = true;
        }

        private void ExecutePatch200()
        {
            Debug.Log("ExecutePatch200");
            // When the first listed product is owned and the second is not, the second is recorded
            // as purchased. Nothing changes if both or neither are owned.
            if (EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.earlybird1package")
                && !EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.earlybird2package"))
            {
                IAPHelper.PurchasedProduct("dorvivex.thephantomoftheopera.earlybird2package");
            }

            // Announces the refresh so subscribers can re-read purchase state after the possible
            // change above.
            this.Publish(default(EncryptedStorage.EncryptedStorageRefreshedEvent));

            if (EventTools.IsEventCompletedAtLeastOnce("Quest_18"))
            {
                DialogueLua.SetQuestField("Quest_20", "IsEventUnlocked", true);
            }

            _shouldSaveDSData = true;
        }

        private void ExecutePatch121()
        {
            Debug.Log("ExecutePatch121");
            DeleteFileIfExists(MMTools.GetPathForDocumentsFile(OldSaveDataFile));
        }

        private void ExecutePatch120()
        {
            Debug.Log("ExecutePatch120");
            // The current Dialogue System save data is stored in ObscuredPrefs before the old save
            // file is removed. The game data is also saved before its modified-data file is
            // deleted.
            ObscuredPrefs.SetString(DialogueSaveDataPrefKey, PersistentDataManager.GetSaveData());
            DeleteFileIfExists(MMTools.GetPathForDocumentsFile(OldSaveDataFile));

            GDEDataManager.Save();
            DeleteFileIfExists(GDEDataManager.modifiedDataPath);
        }

        private static void DeleteFileIfExists(string path)
        {
            // A missing file is simply skipped, so these patches can run when there is nothing to
            // remove.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private void TransferOldMapToNewMap()
        {
            TransferQuestSceneToNewMap("Quest_1");
            TransferQuestSceneToNewMap("Quest_7");
            TransferQuestSceneToNewMap("Quest_20");
        }

        private void TransferQuestSceneToNewMap(string questName)
        {
            // Only active quests are moved. Level_Front and Level_Hall map to their 1910 scene
            // names, and any other scene name is left as it is.
            if (QuestLog.GetQuestState(questName) != QuestState.Active)
                return;

            string lastSceneName = DialogueLua.GetQuestField(questName, "LastSceneName").AsString;
            if (string.Equals(lastSceneName, "Level_Front"))
            {
                DialogueLua.SetQuestField(questName, "LastSceneName", "Level_Front1910");
                _shouldSaveDSData = true;
            }
            else if (string.Equals(lastSceneName, "Level_Hall"))
            {
                DialogueLua.SetQuestField(questName, "LastSceneName", "Level_Hall1910");
                _shouldSaveDSData = true;
            }
        }

        private void DeleteGDELanguageData()
        {
            var userInfo = new GDEUserInfo_NonDeletableData(GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
            // The language is cleared only when it is set. The change is made before the
            // GDEDataManager.Save in OnExecutePatchCommand runs.
            if (!string.IsNullOrEmpty(userInfo.Language))
            {
                userInfo.Language = string.Empty;
            }
        }

        private void UnlockQuest38()
        {
            if (EventTools.IsEventCompletedAtLeastOnce("Quest_37"))
            {
                DialogueLua.SetQuestField("Quest_38", "IsEventUnlocked", true);
                _shouldSaveDSData = true;
            }
        }

        private void ApplyChapter4Chapter5PackageToAllInOnePackageBuyer()
        {
            // Owners of the all-in-one product are given the chapter 4 and 5 product too. No
            // Dialogue System state changes here, so _shouldSaveDSData is not set.
            if (EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage"))
            {
                IAPHelper.PurchasedProduct("dorvivex.thephantomoftheopera.chapter4chapter5package");
            }
        }
    }
}
