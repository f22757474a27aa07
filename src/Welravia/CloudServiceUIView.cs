/*
 * Shows a cloud save panel where the player compares cloud and local save summaries and can back
 * up or restore. Each activation starts a coroutine that shows a connecting popup and initialises
 * the key-value store if needed. It then waits at most ten seconds in total for game-services
 * sign-in and a first sync. The sync outcome arrives through OnSyncResult, which writes
 * CloudServiceUI.SyncResult for the coroutine to poll and then clears SyncMode. Backup and restore
 * each go through a confirmation popup, then a coroutine that posts progress popups through
 * ShowModalPopupCommand.
 */
using System.Collections;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using TMPro;
using VoxelBusters.NativePlugins;

namespace Welravia
{
    public class CloudServiceUIView : CloudServiceUIViewBase
    {
        /// <summary>
        /// Shared budget for both waits in ConnectCloudServiceCoroutine. It is measured with
        /// realtimeSinceStartup, so Time.timeScale does not affect it.
        /// </summary>
        private const float _CONNECTION_TIME_OUT_SECOND = 10f;

        private Button _connectButton;
        private Button _backupButton;
        private Button _restoreButton;
        private Button _closeButton;
        private TextMeshProUGUI _headerText;
        private TextMeshProUGUI _descriptionText;
        private TextMeshProUGUI _connectButtonText;
        private TextMeshProUGUI _backupButtonText;
        private TextMeshProUGUI _restoreButtonText;
        private TextMeshProUGUI _closeButtonText;
        /// <summary>
        /// Handle of the running connection coroutine, kept so that a new attempt or the connecting
        /// popup's close button can stop it.
        /// </summary>
        private Coroutine _connectCloudServiceCoroutine;

        protected override void OnEnable()
        {
            base.OnEnable();

            Debug.Log("OnEnable");

            // The store's callbacks are static events, so the handlers are attached only while the
            // view is enabled and detached in OnDisable. Without this pairing, a disabled view
            // would still receive them, and each enable would add a duplicate handler.
            CloudServices.KeyValueStoreDidInitialiseEvent += OnInitializeResult;
            CloudServices.KeyValueStoreDidSynchroniseEvent += OnSyncResult;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Debug.Log("OnDisable");

            CloudServices.KeyValueStoreDidInitialiseEvent -= OnInitializeResult;
            CloudServices.KeyValueStoreDidSynchroniseEvent -= OnSyncResult;
        }

        protected override void Awake()
        {
            base.Awake();

            // All widgets live under uiContainer/PanelCloudService. A missing child makes Find
            // return null, and the chained GetComponent throws.
            var panelCloudService = uiContainer.transform.Find("PanelCloudService");
            _headerText = panelCloudService.Find("Header/Text").GetComponent<TextMeshProUGUI>();
            _descriptionText = panelCloudService.Find("TextDesc").GetComponent<TextMeshProUGUI>();

            var buttonGroup = panelCloudService.Find("ButtonGroup");
            _connectButton = buttonGroup.Find("ButtonConnect").GetComponent<Button>();
            _connectButtonText = _connectButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            // Every button starts hidden. ShowCloudConnectionFailedMessage and
            // ShowCloudDataInfoAndLocalDataInfo decide which ones appear.
            _connectButton.gameObject.SetActive(false);

            _backupButton = buttonGroup.Find("ButtonBackup").GetComponent<Button>();
            _backupButtonText = _backupButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _backupButton.gameObject.SetActive(false);

            _restoreButton = buttonGroup.Find("ButtonRestore").GetComponent<Button>();
            _restoreButtonText = _restoreButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _restoreButton.gameObject.SetActive(false);

            _closeButton = buttonGroup.Find("ButtonClose").GetComponent<Button>();
            _closeButtonText = _closeButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _closeButton.gameObject.SetActive(false);
        }

        public override void Bind()
        {
            base.Bind();

            // The connect handler is a coroutine, so the click starts it rather than calling it.
            this.BindButtonToHandler(_connectButton, () => StartCoroutine(OnConnectButtonClicked()));
            this.BindButtonToHandler(_backupButton, OnBackupButtonClicked);
            this.BindButtonToHandler(_restoreButton, OnRestoreButtonClicked);
            this.BindButtonToHandler(_closeButton, Close);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // The command only shows the panel; connecting is started in OnActive.
            this.OnEvent<OpenCloudServiceUICommand>().Subscribe(cmd => Show()).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            CloudServiceUI.PopupType = PopupType.OnScreen;
            LocalizeUI();
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Every activation starts a fresh connection attempt and stops any that is still
            // running.
            ConnectCloudService();
        }

        private void LocalizeUI()
        {
            _headerText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService);
            _connectButtonText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Connect);
            _backupButtonText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Backup);
            _restoreButtonText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Restore);
            _closeButtonText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close);
        }

        private void OnInitializeResult(bool success)
        {
            // The initialisation outcome is only logged. The connection coroutine waits on sign-in
            // and sync instead.
            Debug.Log("CB OnInitializeResult. success : " + success);
        }

        private void OnSyncResult(bool success)
        {
            Debug.Log("CB OnSyncResult. success : " + success);
            Debug.Log("CB SyncMode : " + CloudServiceUI.SyncMode);

            // Written for every sync, whatever the mode. ConnectCloudServiceCoroutine polls this
            // value to end its wait.
            CloudServiceUI.SyncResult = success == true ? Welravia.SyncResult.Success : Welravia.SyncResult.Failed;

            if (success == true)
            {
                // Only a Backup-mode sync shows a result popup here. A sync in mode None reports
                // solely through SyncResult. After a successful backup, closing the popup
                // refreshes both summaries.
                if (CloudServiceUI.SyncMode == Welravia.SyncMode.Backup)
                {
                    this.Publish(new ShowModalPopupCommand()
                    {
                        Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                        Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_SyncSuccessed),
                        Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close),
                        Button1Callback = ShowCloudDataInfoAndLocalDataInfo
                    });
                }
            }
            else
            {
                if (CloudServiceUI.SyncMode == Welravia.SyncMode.Backup)
                {
                    this.Publish(new ShowModalPopupCommand()
                    {
                        Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                        Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_SyncFailed),
                        Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                    });
                }
            }

            // Reset so that the next sync, possibly a connection check, is not treated as a
            // backup.
            CloudServiceUI.SyncMode = Welravia.SyncMode.None;
        }

        /// <summary>
        /// Both summaries are formatted into one localized template, cloud first and local second.
        /// The panel then switches to the connected layout, with backup, restore and close visible.
        /// </summary>
        private void ShowCloudDataInfoAndLocalDataInfo()
        {
            _descriptionText.text = string.Format(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_CloudAndLocalDataInfo), GetSaveDataInfo(), GetLocalDataInfo());

            _connectButton.gameObject.SetActive(false);
            _backupButton.gameObject.SetActive(true);
            _restoreButton.gameObject.SetActive(true);
            _closeButton.gameObject.SetActive(true);
        }

        private string GetSaveDataInfo()
        {
            // An empty save-time key is taken to mean no cloud save, so the other keys are not
            // read.
            string keyValueStoreTime = NPBinding.CloudServices.GetString("Key_SaveTime");
            if (string.IsNullOrEmpty(keyValueStoreTime) == true)
            {
                return ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_DataDontExist);
            }

            long keyValueStoreStoryOrder = NPBinding.CloudServices.GetLong("Key_LastCompletedChapterByStoryOrder");
            // Limits the chapter to 0 through 4 before the 1-based display below: a stored 7 shows
            // as 5, and a stored -2 shows as 1. The long passes through Mathf.Clamp's float
            // overload and is converted back.
            keyValueStoreStoryOrder = System.Convert.ToInt64(Mathf.Clamp(keyValueStoreStoryOrder, 0, 4.0f));
            string keyValueStoreQuestMainName = NPBinding.CloudServices.GetString("Key_LastCompletedQuestMainNameByStoryOrder");
            // Falls back to the localized nothing text when no quest name is stored.
            string questTitle = !MMTools.IsNullOrEmptyOrNil(keyValueStoreQuestMainName) ? DialogueLua.GetLocalizedQuestField(keyValueStoreQuestMainName, "Title").AsString : ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Nothing);
            double keyValueStorePlayingTime = NPBinding.CloudServices.GetDouble("Key_PlayingTime");
            // The int cast drops fractional seconds: 3725.9 becomes 3725, formatted as 01:02:05.
            System.TimeSpan timeSpan = System.TimeSpan.FromSeconds((int)keyValueStorePlayingTime);

            return string.Format(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_DataInfo), keyValueStoreStoryOrder + 1, questTitle, timeSpan);
        }

        private string GetLocalDataInfo()
        {
            // Local data counts as present only when this key exists in the obscured prefs.
            bool hasPlayerPrefKey_DSData = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("PlayerPrefKey_DSData");
            if (hasPlayerPrefKey_DSData == false)
            {
                return ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_DataDontExist);
            }

            // Reads the same three values from live Dialogue System variables. It applies the same
            // 0 to 4 clamp, fallback title and whole-second play time, so both summaries line up
            // in the template.
            int localDataStoryOrder = DialogueLua.GetVariable("LastCompletedChapterByStoryOrder").AsInt;
            localDataStoryOrder = Mathf.Clamp(localDataStoryOrder, 0, 4);
            string localDataQuestMainName = DialogueLua.GetVariable("LastCompletedQuestMainNameByStoryOrder").AsString;
            string questTitle = !MMTools.IsNullOrEmptyOrNil(localDataQuestMainName) ? DialogueLua.GetLocalizedQuestField(localDataQuestMainName, "Title").AsString : ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Nothing);
            float localDataPlayingTime = DialogueLua.GetVariable("PlayingTime").AsFloat;
            System.TimeSpan timeSpan = System.TimeSpan.FromSeconds((int)localDataPlayingTime);

            return string.Format(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_DataInfo), localDataStoryOrder + 1, questTitle, timeSpan);
        }

        /// <summary>
        /// Disconnected layout: connect and close are visible, backup and restore are hidden.
        /// </summary>
        private void ShowCloudConnectionFailedMessage()
        {
            _connectButton.gameObject.SetActive(true);
            _backupButton.gameObject.SetActive(false);
            _restoreButton.gameObject.SetActive(false);
            _closeButton.gameObject.SetActive(true);

            _descriptionText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_ConnectionFailed);
        }

        private void ConnectCloudService()
        {
            Debug.Log("ConnectCloudService");

            if (_connectCloudServiceCoroutine != null)
            {
                StopCoroutine(_connectCloudServiceCoroutine);
            }

            _connectCloudServiceCoroutine = StartCoroutine(ConnectCloudServiceCoroutine());
        }

        private IEnumerator ConnectCloudServiceCoroutine()
        {
            // The panel starts in the failed layout, so a timeout or cancellation leaves the
            // connect button available for a retry.
            ShowCloudConnectionFailedMessage();

            if (NPBinding.CloudServices.IsInitialised() == false)
            {
                NPBinding.CloudServices.Initialise();
            }

            // One start time covers both waits below. If sign-in takes 7 s, the sync has only 3 s
            // left. The popup's close button stops this coroutine, so in that case the
            // CloseModalPopupCommand at the end is never published.
            float startConnectionTime = Time.realtimeSinceStartup;
            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Connecting),
                Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close),
                Button1Callback = () => { StopCoroutine(_connectCloudServiceCoroutine); }
            });

            // Polls once per frame until the local user is signed in or the budget runs out.
            while (NPBinding.GameServices.LocalUser.IsAuthenticated == false && Time.realtimeSinceStartup - startConnectionTime < _CONNECTION_TIME_OUT_SECOND)
            {
                yield return null;
            }

            if (NPBinding.GameServices.LocalUser.IsAuthenticated == true)
            {
                // Mode None means OnSyncResult posts no popup for this sync, but its outcome still
                // lands in SyncResult.
                CloudServiceUI.ExecuteSynchronise(Welravia.SyncMode.None);

                while (CloudServiceUI.SyncResult == Welravia.SyncResult.None && Time.realtimeSinceStartup - startConnectionTime < _CONNECTION_TIME_OUT_SECOND)
                {
                    yield return null;
                }
            }

            // Any result other than Success keeps the failed layout set at the start. This
            // includes no sign-in and a wait that ran out.
            if (CloudServiceUI.SyncResult == Welravia.SyncResult.Success)
            {
                ShowCloudDataInfoAndLocalDataInfo();
            }
            else
            {
                Debug.Log("cloud connection time-out");
            }

            // Closes the connecting popup on both outcomes.
            this.Publish(new CloseModalPopupCommand());
            yield break;
        }

        /// <summary>
        /// Shows a checking popup and waits a frame so it can be drawn. It then either shows a
        /// synchronising popup and starts the backup, or reports that there is no internet.
        /// </summary>
        private IEnumerator RequestBackupToCloud()
        {
            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Internet),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_InternetConnectionCheck),
            });

            yield return null;

            if (MMTools.IsInternetConnected() == true)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Synchronizing),
                });

                yield return null;

                ExecuteBackupToCloud();
            }
            else
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_InternetConnectionFailed),
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }

            yield break;
        }

        /// <summary>
        /// Shows the synchronising popup, gives it a frame, runs the restore, and then posts the
        /// success popup. Closing that popup refreshes both summaries.
        /// </summary>
        private IEnumerator RequestRestoreFromCloud()
        {
            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Synchronizing)
            });

            yield return null;

            ExecuteRestoreFromCloud();

            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_SyncSuccessed),
                Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close),
                Button1Callback = ShowCloudDataInfoAndLocalDataInfo
            });

            yield break;
        }

        /// <summary>
        /// Checks connectivity first. When connected, it closes the checking popup and restarts the
        /// connection attempt; otherwise it shows the internet failure notice.
        /// </summary>
        private IEnumerator OnConnectButtonClicked()
        {
            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Internet),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_InternetConnectionCheck),
            });

            yield return null;

            if (MMTools.IsInternetConnected() == true)
            {
                this.Publish(new CloseModalPopupCommand());
                ConnectCloudService();
            }
            else
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_InternetConnectionFailed),
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }

            yield break;
        }

        /// <summary>
        /// Backup starts only from the confirmation popup's first button; the second button just
        /// closes it.
        /// </summary>
        private void OnBackupButtonClicked()
        {
            this.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_BackupDesc),
                Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Backup),
                Button1Callback = () => StartCoroutine(RequestBackupToCloud()),
                Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
            });
        }

        private void OnRestoreButtonClicked()
        {
            // An empty cloud version key is replaced by the fixed version string below before
            // comparing.
            string cloudDataVersion = NPBinding.CloudServices.GetString("Key_GameVersion");
            if (string.IsNullOrEmpty(cloudDataVersion) == true)
            {
                cloudDataVersion = "1.2.1";
            }

            // Restore is offered when comparing the running game version with the cloud data's
            // version gives zero or more. Otherwise a warning shows both version strings, and no
            // restore is offered.
            if (MMTools.CompareVersion(MMTools.GetGameVersion(), cloudDataVersion) >= 0)
            {
                this.Publish(new ShowModalPopupCommand()
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_RestoreDesc),
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Restore),
                    Button1Callback = () => StartCoroutine(RequestRestoreFromCloud()),
                    Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }
            else
            {
                this.Publish(new ShowPredefinedPopupCommand()
                {
                    PredefinedPopupType = PredefinedPopupType.Warning,
                    Description = string.Format(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_CloudService_MustUpdateGameToRetoreCloudData), MMTools.GetGameVersion(), cloudDataVersion)
                });
            }
        }
    }
}
