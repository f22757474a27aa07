using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The cloud screen, from the host's start with taps: Settings → Cloud (after the internet check against the page the
    /// host serves on this machine). The local player is signed in; the cloud's key-value store keeps its keys in a file
    /// under the data folder.
    public class CloudTests : ScreenTest
    {
        const string Left = "PanelBackground/Contents/Center/LeftGroupButton/";
        static VoxelBusters.NativePlugins.CloudServices Cloud { get { return NPBinding.CloudServices; } }
        static GDEUserInfo_DeletableData Deletable { get { return new GDEUserInfo_DeletableData(GDEItemKeys.UserInfo_Deletable_UserInfoDeletable); } }
        static string Text(string key) { return ResourceManager.GetLocalizedText(key); }

        List<ShowModalPopupCommand> modals;
        SettingsUIView settings;
        CloudServiceUIView view;

        public CloudTests() { modals = Record<ShowModalPopupCommand>(); }

        /// The user opens Settings from the menu bar and taps Cloud: the internet check, then the screen connects.
        void OpenAndConnect()
        {
            settings = OpenFromMenuBar<SettingsUIView>("RightButtonGroup/ButtonSettings");
            Tap(settings, Left + "ButtonCloudService");
            view = Object.FindObjectOfType<CloudServiceUIView>();
            Assert.True(RunUntil(() => Button("ButtonBackup").activeInHierarchy, 2f), "not connected");
            Run(0.1f);
        }

        GameObject Button(string name) { return view.uiContainer.transform.Find("PanelCloudService/ButtonGroup/" + name).gameObject; }
        string Description { get { return view.uiContainer.transform.Find("PanelCloudService/TextDesc").GetComponent<TMPro.TextMeshProUGUI>().text; } }

        /// The user taps the first button of the modal popup now showing.
        static void TapModalButton1()
        {
            Tap(Object.FindObjectOfType<BaseModalPopupUIView>().uiContainer.transform.Find("PnlPopupUI/BtnGroup/BtnButton1").gameObject);
            Run(0.2f);
        }

        void Backup()
        {
            Tap(Button("ButtonBackup"));
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_CloudService_BackupDesc), modals.Last().Description);
            TapModalButton1();                                        // "Backup": the internet check, then the sync
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_SyncSuccessed), modals.Last().Description);
            TapModalButton1();                                        // "Close" shows the new summaries
        }

        // The screen starts in the "connection failed" layout with a Connecting modal; once the signed-in
        // player's store synchronises it shows the cloud and local summaries with Backup, Restore and Close.
        [Fact]
        public void OpeningConnectsAndShowsTheSaveSummaries()
        {
            OpenAndConnect();
            Assert.Contains(modals, m => m.Description == Text(GDEItemKeys.LocalizedText_Local_Connecting));
            Assert.False(Object.FindObjectOfType<BaseModalPopupUIView>().uiContainer.activeSelf);
            Assert.True(Button("ButtonRestore").activeInHierarchy && Button("ButtonClose").activeInHierarchy && !Button("ButtonConnect").activeSelf);
            var none = Text(GDEItemKeys.LocalizedText_Local_CloudService_DataDontExist);
            Assert.Equal(string.Format(Text(GDEItemKeys.LocalizedText_Local_CloudService_CloudAndLocalDataInfo), none, none), Description);

            Tap(Button("ButtonClose"));
            Assert.False(view.uiContainer.activeSelf);
        }

        // Backup, once confirmed, writes the save summary and the DS save, merges the purchase lists with the
        // cloud's and synchronises; the store's file keeps them and the screen shows the cloud's summary.
        [Fact]
        public void BackupWritesProgressAndMergesPurchases()
        {
            OpenAndConnect();
            DialogueLua.SetVariable("LastCompletedChapterByStoryOrder", 2);
            DialogueLua.SetVariable("PlayingTime", 125.5f);
            Deletable.endingCount = 1;
            Publish(new SaveAllDataCommand());
            EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_4");
            Cloud.SetString(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT, "Illust_1/Quest_4");

            Backup();
            Assert.Equal("3.0.0", Cloud.GetString(CloudServiceUIController.KEY_GAME_VERSION));
            Assert.Equal(2L, Cloud.GetLong(CloudServiceUIController.KEY_LAST_COMPLETED_CHAPTER_BY_STORY_ORDER));
            Assert.Equal(125.5, Cloud.GetDouble(CloudServiceUIController.KEY_PLAYING_TIME), 3);
            Assert.Equal(1L, Cloud.GetLong(CloudServiceUIController.KEY_ENDING_COUNT));
            Assert.Equal(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(GameDataService.PLAYER_PREF_DS_DATA_KEY), Cloud.GetString(CloudServiceUIController.KEY_DS_DATA));
            Assert.Equal("Quest_4/Illust_1", Cloud.GetString(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT));
            Assert.Contains("Key_DSData", System.IO.File.ReadAllText(System.IO.Path.Combine(DataDir, "cloud_kvs.json")));
            Assert.DoesNotContain(Text(GDEItemKeys.LocalizedText_Local_CloudService_DataDontExist), Description);
        }

        // After Settings → Reset and a restart, Restore refuses a cloud save from a newer game version;
        // otherwise, once confirmed, it merges the cloud's purchases, resets, brings back the cloud's DS save, reloads
        // everything and reports success.
        [Fact]
        public void RestoreBringsBackTheProgressAfterAResetAndARestart()
        {
            OpenAndConnect();
            DialogueLua.SetVariable("CurChapter", 3);
            Deletable.endingCount = 2;
            Publish(new SaveAllDataCommand());
            Backup();
            Tap(Button("ButtonClose"));
            Tap(settings, Left + "ButtonReset");
            TapModalButton1();                                        // "Reset"
            Assert.Equal(0, Deletable.endingCount);

            Reboot();
            modals = Record<ShowModalPopupCommand>();
            OpenAndConnect();
            Cloud.ChangeExternally(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.SERVER,   // bought on another device
                new KeyValuePair<string, string>(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT, "Illust_1"));
            var order = new List<string>();
            uFrame.Kernel.uFrameKernel.EventAggregator.GetEvent<LoadAllDataEvent>().Subscribe(e => order.Add("load" + e.State));

            Cloud.SetString(CloudServiceUIController.KEY_GAME_VERSION, "3.1.0");
            Tap(Button("ButtonRestore"));
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_Warning), modals.Last().Header);   // "update the game first"
            TapModalButton1();

            Cloud.SetString(CloudServiceUIController.KEY_GAME_VERSION, "3.0.0");
            Tap(Button("ButtonRestore"));
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_CloudService_RestoreDesc), modals.Last().Description);
            Assert.Empty(order);
            TapModalButton1();                                        // "Restore"
            Assert.Equal(new[] { "loadReady", "loadCompleted" }, order);
            Assert.True(EncryptedStorage.IsNCVMPurchased("Illust_1"));
            Assert.Equal(3, DialogueLua.GetVariable("CurChapter").AsInt);
            Assert.Equal(2, Deletable.endingCount);
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_SyncSuccessed), modals.Last().Description);
        }

        // Deleting the cloud save (the view model's DeleteInCloud command: no button of the game calls it)
        // removes every key and synchronises; a restart finds none.
        [Fact]
        public void DeleteRemovesEveryCloudKey()
        {
            OpenAndConnect();
            Backup();
            view.CloudServiceUI.Execute(new DeleteInCloudCommand());
            foreach (var key in new[] { CloudServiceUIController.KEY_SAVE_TIME, CloudServiceUIController.KEY_GAME_VERSION,
                CloudServiceUIController.KEY_DS_DATA, CloudServiceUIController.KEY_GDE_DATA, CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT })
                Assert.Null(Cloud.GetString(key));
            Assert.Equal(0L, Cloud.GetLong(CloudServiceUIController.KEY_ENDING_COUNT));
            Reboot();
            Assert.Null(Cloud.GetString(CloudServiceUIController.KEY_SAVE_TIME));
        }

        // When another device changes the purchase or reward lists, the cloud gets the union of its and
        // the local lists; a quota violation also shows a "Data Conflict" message.
        [Fact]
        public void ExternalChangesKeepTheUnionOfPurchases()
        {
            EncryptedStorage.AddProductToPurchasedNCVMProductList("Quest_4");
            Cloud.ChangeExternally(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.SERVER,
                new KeyValuePair<string, string>(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT, "Illust_1"));
            Assert.Equal("Quest_4/Illust_1", Cloud.GetString(CloudServiceUIController.KEY_PURCHASED_NC_VM_PRODUCT));
            Assert.Empty(modals);

            EncryptedStorage.GetNonRepeatableProductReward("Reward_FacebookLike");
            Cloud.ChangeExternally(VoxelBusters.NativePlugins.eCloudDataStoreValueChangeReason.QUOTA_VIOLATION,
                new KeyValuePair<string, string>(CloudServiceUIController.KEY_REWARDED_NR_REWARD_PRODUCT, "Reward_TwitterFollow"));
            Assert.Equal("Reward_FacebookLike/Reward_TwitterFollow", Cloud.GetString(CloudServiceUIController.KEY_REWARDED_NR_REWARD_PRODUCT));
            Assert.StartsWith("Data Conflict!", Assert.Single(modals).Description);
        }
    }
}
