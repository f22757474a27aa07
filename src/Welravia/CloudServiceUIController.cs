/*
 * Copies game progress, purchase and reward lists, dialogue save data and modified GDE entries
 * between local storage and the cloud key-value store. BackupToCloud writes each value under a
 * KEY_ constant, merges the three purchase and reward lists with the cloud's copy through Union,
 * and then starts a Backup sync. RestoreFromCloud merges those lists into EncryptedStorage,
 * overwrites the dialogue string and GDE entries, and publishes reset, refresh and load messages
 * in that order. OnDataCollided, hooked up in InitializeCloudServiceUI, merges the lists again
 * when the store reports changes from outside. DeleteInCloud removes all eleven keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welravia
{

    public class CloudServiceUIController : CloudServiceUIControllerBase
    {
        // 서버에서 실제로 저장되는 데이터 Key
        // 주의 : 클라우드의 용량이 제한되기 때문에 key 이름도 최대한 짧게 해서 저장
        public const string KEY_SAVE_TIME = "Key_SaveTime";
        /// <summary>
        /// Holds the version text from MMTools.GetGameVersion() at the moment of backup.
        /// </summary>
        public const string KEY_GAME_VERSION = "Key_GameVersion";
        public const string KEY_LAST_COMPLETED_CHAPTER_BY_STORY_ORDER = "Key_LastCompletedChapterByStoryOrder";
        public const string KEY_PLAYING_TIME = "Key_PlayingTime";
        public const string KEY_LAST_COMPLETED_QUEST_MAIN_NAME_BY_STORY_ORDER = "Key_LastCompletedQuestMainNameByStoryOrder";
        public const string KEY_ENDING_COUNT = "Key_EndingCount";
        /// <summary>
        /// These three keys hold slash-separated id lists. Unlike the other keys, they are merged
        /// rather than overwritten, both on backup and when the store reports an outside change.
        /// </summary>
        public const string KEY_PURCHASED_NC_RM_PRODUCT = "Key_PurchasedNCRMProduct";
        public const string KEY_PURCHASED_NC_VM_PRODUCT = "Key_PurchasedNCVMProduct";
        public const string KEY_REWARDED_NR_REWARD_PRODUCT = "Key_RewardedNRRewardProduct";
        /// <summary>
        /// Holds the raw ObscuredPrefs string stored under PlayerPrefKey_DSData, copied in both
        /// directions without merging.
        /// </summary>
        public const string KEY_DS_DATA = "Key_DSData";
        /// <summary>
        /// Holds GDEDataManager.ModifiedData as MiniJson text; RestoreFromCloud applies it entry by
        /// entry in RestoreGDEData.
        /// </summary>
        public const string KEY_GDE_DATA = "Key_GDEData";

        public CloudServiceUIController() : base()
        {
        }

        public override void InitializeCloudServiceUI(CloudServiceUIViewModel viewModel)
        {
            base.InitializeCloudServiceUI(viewModel);
            // Subscribes OnDataCollided to the plugin's external-change event, so merges can run
            // without the user starting a backup.
            VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidChangeExternallyEvent += OnDataCollided;
        }

        // Cloud에서 충돌되는 데이터 발생할 경우 처리
        private void OnDataCollided(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason _reason, string[] _changedKeys)
        {
            Debug.Log("OnDataCollided. reason : " + _reason);
            // Only QUOTA_VIOLATION shows a popup, giving the reason and the comma-joined changed
            // keys; for every reason, including this one, the loop below still merges the changed
            // keys.
            switch (_reason)
            {
                case VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.QUOTA_VIOLATION:
                    this.Publish(new ShowModalPopupCommand()
                    {
                        Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                        Description = string.Format("Data Conflict!. reason : {0}, changedKey : {1}", _reason, string.Join(",", _changedKeys)),
                        Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                    });

                    break;
            }

            // For each changed purchase or reward key, the cloud value is replaced by the union of
            // the local list and the cloud's current list, so local "a/b" and cloud "b/c" give
            // "a/b/c". Changes to any other key are accepted as the cloud has them.
            foreach (string key in _changedKeys)
            {
                if (key.Equals(KEY_PURCHASED_NC_RM_PRODUCT))
                {
                    // 로컬 
                    string localPurchasedNCRMProduct = EncryptedStorage.GetPurchasedNCRMProductList();
                    // 클라우드 
                    string cloudPurchasedNCRMProduct = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_RM_PRODUCT);

                    NPBinding.CloudServices.SetString(KEY_PURCHASED_NC_RM_PRODUCT, this.Union(localPurchasedNCRMProduct, cloudPurchasedNCRMProduct));
                }
                else if (key.Equals(KEY_PURCHASED_NC_VM_PRODUCT))
                {
                    string localPurchasedNCVMProduct = EncryptedStorage.GetPurchasedNCVMProductList();
                    string cloudPurchasedNCVMProduct = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_VM_PRODUCT);

                    NPBinding.CloudServices.SetString(KEY_PURCHASED_NC_VM_PRODUCT, this.Union(localPurchasedNCVMProduct, cloudPurchasedNCVMProduct));
                }
                else if (key.Equals(KEY_REWARDED_NR_REWARD_PRODUCT))
                {
                    string localRewardedProduct = EncryptedStorage.GetRewardedProductList();
                    string cloudRewardedProduct = NPBinding.CloudServices.GetString(KEY_REWARDED_NR_REWARD_PRODUCT);

                    NPBinding.CloudServices.SetString(KEY_REWARDED_NR_REWARD_PRODUCT, this.Union(localRewardedProduct, cloudRewardedProduct));
                }
            }
        }

        public override void Synchronise(CloudServiceUIViewModel viewModel, SyncMode syncMode)
        {
            base.Synchronise(viewModel, syncMode);

            // The requested mode is stored and SyncResult is reset to None before the plugin's
            // Synchronise call starts.
            viewModel.SyncMode = syncMode;
            viewModel.SyncResult = SyncResult.None;

            NPBinding.CloudServices.Synchronise();
        }

        public override void BackupToCloud(CloudServiceUIViewModel viewModel)
        {
            base.BackupToCloud(viewModel);
            Debug.Log("CB BackupToCloud");


            // local에 저장된 data를 cloud에 Set 함
            // from server : EncryptedStorage.EncryptedStorageRefreshedEvent

            // 저장 시간 저장
            // 마지막 저장 시간
            NPBinding.CloudServices.SetString(KEY_SAVE_TIME, DateTime.Now.ToString());

            // 저장 시점의 게임 버전 정보 보관.
            NPBinding.CloudServices.SetString(KEY_GAME_VERSION, MMTools.GetGameVersion());

            // 게임 데이터 중에 필요한 데이터를 저장
            // https://github.com/PixelCrushers/DialogueSystem/wiki/Saving-and-Loading
            // 가장 최신 챕터 정보를 백업
            System.Int32 localChapter = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt;
            // The Lua int chapter is stored with SetLong, and the ending count below is stored the
            // same way.
            NPBinding.CloudServices.SetLong(KEY_LAST_COMPLETED_CHAPTER_BY_STORY_ORDER, localChapter);
            Debug.Log("CB localChapter : " + localChapter);

            // 누적 플레이 시간을 backup함
            System.Single localPlayingTime = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("PlayingTime").AsFloat;
            // The Lua float playing time is widened to double for SetDouble.
            NPBinding.CloudServices.SetDouble(KEY_PLAYING_TIME, localPlayingTime);
            Debug.Log("CB localPlayingTime : " + localPlayingTime);

            // ★ 주의 : 엔딩 이벤트 추가 시 수정 필요 ★
            String localLastCompletedQusetMainNameByStoryOrder = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastCompletedQuestMainNameByStoryOrder").AsString;
            NPBinding.CloudServices.SetString(KEY_LAST_COMPLETED_QUEST_MAIN_NAME_BY_STORY_ORDER, localLastCompletedQusetMainNameByStoryOrder);
            Debug.Log("CB localLastCompletedQusetMainNameByStoryOrder : " + localLastCompletedQusetMainNameByStoryOrder);

            // 해금한 엔딩 개수 저장
            GameDataEditor.GDEUserInfo_DeletableData userInfoData = new GameDataEditor.GDEUserInfo_DeletableData(GameDataEditor.GDEItemKeys.UserInfo_Deletable_UserInfoDeletable);
            // The ending count is read from the GDE deletable user-info item, not from Lua.
            Int32 localEndingCount = userInfoData.endingCount;
            NPBinding.CloudServices.SetLong(KEY_ENDING_COUNT, localEndingCount);
            Debug.Log("CB localEndingCount : " + localEndingCount);

            // 구매한 product id 목록을 backup함
            // 로컬
            string localPurchasedNCRMProduct = EncryptedStorage.GetPurchasedNCRMProductList();
            // 클라우드의 것과 merge 시킨다.
            string cloudPurchasedNCRMProduct = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_RM_PRODUCT);
            // Because the local list is merged with the cloud copy first, ids that exist only in
            // the cloud survive this backup and are not replaced by a shorter local list.
            NPBinding.CloudServices.SetString(KEY_PURCHASED_NC_RM_PRODUCT, this.Union(localPurchasedNCRMProduct, cloudPurchasedNCRMProduct));

            Debug.Log("CB localPurchasedNCRMProduct : " + localPurchasedNCRMProduct);
            Debug.Log("CB cloudPurchasedNCRMProduct : " + cloudPurchasedNCRMProduct);

            string localPurchasedNCVMProduct = EncryptedStorage.GetPurchasedNCVMProductList();
            // 클라우드의 것과 merge 시킨다.
            string cloudPurchasedNCVMProduct = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_VM_PRODUCT);
            NPBinding.CloudServices.SetString(KEY_PURCHASED_NC_VM_PRODUCT, this.Union(localPurchasedNCVMProduct, cloudPurchasedNCVMProduct));

            Debug.Log("CB localPurchasedNCVMProduct : " + localPurchasedNCVMProduct);
            Debug.Log("CB cloudPurchasedNCVMProduct : " + cloudPurchasedNCVMProduct);

            string localRewardedProduct = EncryptedStorage.GetRewardedProductList();
            string cloudRewardedProduct = NPBinding.CloudServices.GetString(KEY_REWARDED_NR_REWARD_PRODUCT);
            NPBinding.CloudServices.SetString(KEY_REWARDED_NR_REWARD_PRODUCT, this.Union(localRewardedProduct, cloudRewardedProduct));

            Debug.Log("CB localRewardedProduct : " + localRewardedProduct);
            Debug.Log("CB cloudRewardedProduct : " + cloudRewardedProduct);

            string localDSData = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("PlayerPrefKey_DSData");
            // Unlike the lists above, the local DS string replaces the cloud value outright.
            NPBinding.CloudServices.SetString(KEY_DS_DATA, localDSData);

            // gde data 수정한 것들 저장 
            NPBinding.CloudServices.SetString(KEY_GDE_DATA, MiniJson.Serialize(GameDataEditor.GDEDataManager.ModifiedData));

            // Called only after every value above has been set, with SyncMode.Backup.
            viewModel.ExecuteSynchronise(SyncMode.Backup);
        }

        // Comsume 처리하도록 한 것
        public override void RestoreFromCloud(CloudServiceUIViewModel viewModel)
        {
            // Purchase and reward lists are merged into EncryptedStorage before
            // ResetAllDataCommand is published. The DS string and GDE entries are written after
            // it, and LoadAllDataCommand is published last.
            base.RestoreFromCloud(viewModel);
            Debug.Log("RestoreFromCloud");

            // Cloud에 저장된 데이터를 Local에 Set 함
            // from server : EncryptedStorage.EncryptedStorageRefreshedEvent

            // 클라우드의 purchasedNC 정보 쓰기
            string cloudPurchasedNCRM = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_RM_PRODUCT);
            EncryptedStorage.MergeWithPurchasedNCRMProduct(cloudPurchasedNCRM);
            Debug.Log("CB cloudPurchasedNCRMProductData : " + cloudPurchasedNCRM);

            string cloudPurchasedNCVM = NPBinding.CloudServices.GetString(KEY_PURCHASED_NC_VM_PRODUCT);
            EncryptedStorage.MergeWithPurchasedNCVMProduct(cloudPurchasedNCVM);
            Debug.Log("CB cloudPurchasedNCVMProductData : " + cloudPurchasedNCVM);

            string cloudRewardedProduct = NPBinding.CloudServices.GetString(KEY_REWARDED_NR_REWARD_PRODUCT);
            EncryptedStorage.MergeWithRewardedNRRewardProduct(cloudRewardedProduct);
            Debug.Log("CB cloudRewardedNRRewardProductData : " + cloudRewardedProduct);

            this.Publish(new ResetAllDataCommand() { });

            // override 처럼 Cloud의 DS Data를 Local의 DS data에 저장
            string cloudDSData = NPBinding.CloudServices.GetString(KEY_DS_DATA);
            // The cloud DS string overwrites the local one with no merge, the reverse of the
            // backup step.
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("PlayerPrefKey_DSData", cloudDSData);

            this.RestoreGDEData();

            // 클라우드에서 받았을 때 Cloud 데이터가 복구되지 않은 문제를 수정.
            // 원인 : 이미 얻은 스토리/일러스트가 있을 때, cloud에서 받아서 적용할 때 이미 조작됨.
            // 해결 : 클라우드에서 가져올 때만 load time을 split 처리.
            this.Publish(new EncryptedStorage.EncryptedStorageRefreshedEvent() { });

            this.Publish(new LoadAllDataCommand() { });
        }

        public override void DeleteInCloud(CloudServiceUIViewModel viewModel)
        {
            base.DeleteInCloud(viewModel);

            // Only the cloud keys are removed and local storage is left as it is; the view model
            // then runs a sync with SyncMode.None.
            NPBinding.CloudServices.RemoveKey(KEY_SAVE_TIME);
            NPBinding.CloudServices.RemoveKey(KEY_GAME_VERSION);
            NPBinding.CloudServices.RemoveKey(KEY_LAST_COMPLETED_CHAPTER_BY_STORY_ORDER);
            NPBinding.CloudServices.RemoveKey(KEY_LAST_COMPLETED_QUEST_MAIN_NAME_BY_STORY_ORDER);
            NPBinding.CloudServices.RemoveKey(KEY_PLAYING_TIME);
            NPBinding.CloudServices.RemoveKey(KEY_ENDING_COUNT);
            NPBinding.CloudServices.RemoveKey(KEY_PURCHASED_NC_RM_PRODUCT);
            NPBinding.CloudServices.RemoveKey(KEY_PURCHASED_NC_VM_PRODUCT);
            NPBinding.CloudServices.RemoveKey(KEY_REWARDED_NR_REWARD_PRODUCT);
            NPBinding.CloudServices.RemoveKey(KEY_DS_DATA);
            NPBinding.CloudServices.RemoveKey(KEY_GDE_DATA);

            viewModel.ExecuteSynchronise(SyncMode.None);

            Debug.Log("CB Deleted Cloud data");
        }

        // GDEModifyable DDB에 수정된 내용을 Cloud에 올렸던 데이터와 issue가 있으니 수정 시 확인할 것.
        private void RestoreGDEData()
        {
            Debug.Log("Start RestoreGDEData");
            // Cloud에서 받은 Local GDE Data 정보 불러오기 
            var diff = MiniJson.Deserialize(NPBinding.CloudServices.GetString(KEY_GDE_DATA)) as Dictionary<string, object>;

            // 다시 GDE에 모두 set 해줌
            if (diff != null)
            {
                // Each cloud entry replaces the local ModifiedData entry with the same key, and
                // local keys missing from the cloud stay. A value that is not a Dictionary<string,
                // object> is stored as null through the as cast. If the cloud text does not
                // deserialize to a dictionary, nothing is copied.
                foreach (var item in diff)
                {
                    GameDataEditor.GDEDataManager.ModifiedData[item.Key] = item.Value as Dictionary<string, object>;
                }
            }

            // Runs whether or not any GDE entries were restored.
            MMTools.CheckAndUpdateVersion();
            Debug.Log("Finish Restore GDEData");
        }

        // data1과 data2에 있는 중복을 제거한 합집합 데이터를 리턴함
        private String Union(String data1, String data2)
        {
            // If either list is null or empty, the other is returned as it is. So Union(null,
            // null) returns null, and a one-sided list keeps any duplicates it has.
            if (String.IsNullOrEmpty(data1))
            {
                return data2;
            }
            else if (String.IsNullOrEmpty(data2))
            {
                return data1;
            }

            var splitData1 = data1.Split('/').ToList();
            var splitData2 = data2.Split('/').ToList();
            // Enumerable.Union keeps first-seen order and drops exact, case-sensitive duplicates
            // from both lists: "a/b/a" and "b/c" give a, b, c, which are joined back as "a/b/c".
            var union = splitData1.Union(splitData2).ToArray();

            return String.Join("/", union);
        }
    }
}
