using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using Xunit;

namespace Welravia.Tests
{
    /// The cloud screen's commands, run through its view model as the screen does once the player confirmed and the
    /// internet check passed (that check calls a web address, so the screen's buttons are not played here).
    public class CloudTests : ScreenTest
    {
        readonly CloudServiceUIViewModel cloudUI;

        public CloudTests()
        {
            NPBinding.SignedInAccount = "player@device";
            cloudUI = uFrame.Kernel.uFrameKernel.Container.Resolve<CloudServiceUIViewModel>("CloudServiceUI");   // the screen's shared view model
        }

        static VoxelBusters.NativePlugins.CloudServices Cloud { get { return NPBinding.CloudServices; } }
        static GDEUserInfo_DeletableData Deletable { get { return new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable); } }

        // JOBS 4.11: a backup writes the save summary, the DS save and the GDE changes, merges the purchase lists
        // with the cloud's, and synchronises in Backup mode.
        [Fact]
        public void BackupWritesProgressAndMergesPurchases()
        {
            DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 2);
            DialogueLua.SetVariable("PlayingTime", 125.5f);
            Deletable.endingCount = 1;
            Publish(new SaveAllDataCommand());
            EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_4");
            Cloud.SetString(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT, "Illust_1/Quest_4");

            cloudUI.Execute(new BackupToCloudCommand());
            Assert.Equal("3.0.0", Cloud.GetString(CloudServiceUIController.KEY_GAME_VERSION));
            Assert.Equal(2L, Cloud.GetLong(CloudServiceUIController.KEY_LAST_COMPLETED_CHAPTER_BY_STORY_ORDER));
            Assert.Equal(125.5, Cloud.GetDouble(CloudServiceUIController.KEY_PLAYING_TIME), 3);
            Assert.Equal(1L, Cloud.GetLong(CloudServiceUIController.KEY_ENDING_COUNT));
            Assert.Equal(ObscuredPrefs.GetString(GameDataService.PLAYER_PREF_DS_DATA_KEY), Cloud.GetString(CloudServiceUIController.KEY_DS_DATA));
            Assert.Equal("Quest_4/Illust_1", Cloud.GetString(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT));
            Assert.Contains("endingCount", Cloud.GetString(CloudServiceUIController.KEY_GDE_DATA));
            Assert.Equal(SyncMode.Backup, cloudUI.SyncMode);
        }

        static CloudServiceUIView OpenScreen()
        {
            const string p = "PanelCloudService/";
            return Screen<CloudServiceUIView>(p + "Header/Text:TextMeshProUGUI", p + "TextDesc:TextMeshProUGUI",
                p + "ButtonGroup/ButtonConnect:Button", p + "ButtonGroup/ButtonConnect/Text:TextMeshProUGUI",
                p + "ButtonGroup/ButtonBackup:Button", p + "ButtonGroup/ButtonBackup/Text:TextMeshProUGUI",
                p + "ButtonGroup/ButtonRestore:Button", p + "ButtonGroup/ButtonRestore/Text:TextMeshProUGUI",
                p + "ButtonGroup/ButtonClose:Button", p + "ButtonGroup/ButtonClose/Text:TextMeshProUGUI");
        }

        static bool Shown(CloudServiceUIView view, string button) { return Find<UnityEngine.Transform>(view, "PanelCloudService/ButtonGroup/" + button).gameObject.activeSelf; }
        static string Description(CloudServiceUIView view) { return Find<TMPro.TextMeshProUGUI>(view, "PanelCloudService/TextDesc").text; }

        // JOBS 4.10: the screen starts in the "connection failed" layout with a Connecting modal; once the signed-in
        // user synchronises it shows the cloud and local summaries with Backup, Restore and Close; a failed
        // synchronisation only closes the modal.
        [Fact]
        public void OpeningConnectsAndShowsTheSaveSummaries()
        {
            var view = OpenScreen();
            var modals = Record<ShowModalPopupCommand>();
            var closes = Record<CloseModalPopupCommand>();

            Publish(new OpenCloudServiceUICommand());
            Assert.True(Shown(view, "ButtonConnect") && Shown(view, "ButtonClose") && !Shown(view, "ButtonBackup"));
            Assert.Equal(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Connecting), Assert.Single(modals).Description);
            Assert.True(RunUntil(() => closes.Count > 0, 2f), "modal closed");
            Assert.True(Shown(view, "ButtonBackup") && Shown(view, "ButtonRestore") && !Shown(view, "ButtonConnect"));
            var none = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_CloudService_DataDontExist);
            Assert.Equal(string.Format(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_CloudService_CloudAndLocalDataInfo), none, none), Description(view));

            Find<UnityEngine.UI.Button>(view, "PanelCloudService/ButtonGroup/ButtonClose").onClick.Invoke();
            Reboot();                                                 // a device with no account signed in
            view = OpenScreen();
            closes = Record<CloseModalPopupCommand>();
            Publish(new OpenCloudServiceUICommand());
            Run(0.1f);
            NPBinding.SignedInAccount = "player@device";              // signs in after the service failed to start
            Assert.True(RunUntil(() => closes.Count > 0, 2f), "modal closed");
            Assert.True(Shown(view, "ButtonConnect") && !Shown(view, "ButtonBackup"));
        }

        // JOBS 4.12: Restore refuses a cloud save from a newer game version; otherwise, once confirmed, it merges the
        // cloud's purchases, resets, brings back the cloud's DS save and GDE changes, refreshes the storage, reloads
        // everything and reports success.
        [Fact]
        public void RestoreBringsBackTheCloudProgress()
        {
            DialogueLua.SetVariable("CurChapter", 3);
            Deletable.endingCount = 2;
            Publish(new SaveAllDataCommand());
            cloudUI.Execute(new BackupToCloudCommand());
            Cloud.SetString(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT, "Illust_1");
            DialogueLua.SetVariable("CurChapter", 0);
            Publish(new ResetAllDataCommand());
            Assert.Equal(0, Deletable.endingCount);

            var view = OpenScreen();
            Publish(new OpenCloudServiceUICommand());
            Run(0.5f);
            var modals = Record<ShowModalPopupCommand>();
            var warnings = Record<ShowPredefinedPopupCommand>();
            var order = new System.Collections.Generic.List<string>();
            uFrame.Kernel.uFrameKernel.EventAggregator.GetEvent<EncryptedStorage.EncryptedStorageRefreshedEvent>().Subscribe(_ => order.Add("refreshed"));
            uFrame.Kernel.uFrameKernel.EventAggregator.GetEvent<LoadAllDataEvent>().Subscribe(e => order.Add("load" + e.State));

            Cloud.SetString(CloudServiceUIController.KEY_GAME_VERSION, "3.1.0");
            Find<UnityEngine.UI.Button>(view, "PanelCloudService/ButtonGroup/ButtonRestore").onClick.Invoke();
            Assert.Equal(PredefinedPopupType.Warning, Assert.Single(warnings).PredefinedPopupType);
            Assert.Equal(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Warning), Assert.Single(modals).Header);   // the warning, shown by the modal popup

            Cloud.SetString(CloudServiceUIController.KEY_GAME_VERSION, "3.0.0");
            Find<UnityEngine.UI.Button>(view, "PanelCloudService/ButtonGroup/ButtonRestore").onClick.Invoke();
            Assert.Empty(order);
            modals.Last().Button1Callback.Invoke();                   // "Restore"
            Run(0.2f);
            Assert.Equal(new[] { "refreshed", "loadReady", "loadCompleted" }, order);
            Assert.True(EncryptedStorage.IsNCVMPurchased("Illust_1"));
            Assert.Equal(3, DialogueLua.GetVariable("CurChapter").AsInt);
            Assert.Equal(2, Deletable.endingCount);
            Assert.Equal(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_SyncSuccessed), modals.Last().Description);
        }

        // JOBS 4.14: when another device changes the purchase or reward lists, the cloud gets the union of its and
        // the local lists; a quota violation also shows a "Data Conflict" message.
        [Fact]
        public void ExternalChangesKeepTheUnionOfPurchases()
        {
            var modals = Record<ShowModalPopupCommand>();
            EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_4");
            Cloud.ChangeExternally(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.SERVER,
                new System.Collections.Generic.KeyValuePair<string, string>(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT, "Illust_1"));
            Assert.Equal("Quest_4/Illust_1", Cloud.GetString(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT));
            Assert.Empty(modals);

            EncryptedStorage.GetNonRepeatableProductReward("Reward_FacebookLike");
            Cloud.ChangeExternally(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.QUOTA_VIOLATION,
                new System.Collections.Generic.KeyValuePair<string, string>(CloudServiceUIController.KEY_REWARDED_NR_REWARD_PRODUCT, "Reward_TwitterFollow"));
            Assert.Equal("Reward_FacebookLike/Reward_TwitterFollow", Cloud.GetString(CloudServiceUIController.KEY_REWARDED_NR_REWARD_PRODUCT));
            Assert.StartsWith("Data Conflict!", Assert.Single(modals).Description);
        }

        // JOBS 4.13: deleting the cloud save removes every key and synchronises.
        [Fact]
        public void DeleteRemovesEveryCloudKey()
        {
            cloudUI.Execute(new BackupToCloudCommand());
            Assert.NotNull(Cloud.GetString(CloudServiceUIController.KEY_SAVE_TIME));
            cloudUI.Execute(new DeleteInCloudCommand());
            foreach (var key in new[] { CloudServiceUIController.KEY_SAVE_TIME, CloudServiceUIController.KEY_GAME_VERSION,
                CloudServiceUIController.KEY_DS_DATA, CloudServiceUIController.KEY_GDE_DATA, CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT })
                Assert.Null(Cloud.GetString(key));
            Assert.Equal(0L, Cloud.GetLong(CloudServiceUIController.KEY_ENDING_COUNT));
            Assert.Equal(SyncMode.None, cloudUI.SyncMode);
        }
    }
}
