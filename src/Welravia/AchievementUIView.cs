/*
 * Drives the achievement screen. Awake finds the UI children by path and fills parallel arrays
 * indexed by child position, and each achievement item's GDEData.order picks its slot in those
 * arrays. RefreshUI writes titles, white or grey colours and notice badges from the view model's
 * AchievementItemCollection. Opening a popup marks an item verified, and the data is saved once
 * when the screen goes inactive. Subscribed events show the screen, restore or unlock items and
 * re-localize it, and a HUD notice flag raised during a refresh is published when the game status
 * turns normal.
 */
using System;
using System.Linq;
using System.Text;
using DG.Tweening;
using GameDataEditor;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using TMPro;
using UniRx;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
    public class AchievementUIView : AchievementUIViewBase
    {
        /// <summary>
        /// Reused for every popup title and cleared before each use, so opening a popup does not
        /// allocate a new builder.
        /// </summary>
        private StringBuilder _sb;
        private Toggle _switchToIllustToggle;
        private Button _closeAchievementButton;
        private TextMeshProUGUI _header;
        private Button[] _achievementButtons;
        private TextMeshProUGUI[] _achievementTitles;
        private GameObject[] _notices;
        private CanvasGroup[] _achievementCanvasGroups;
        private GameObject _popup;
        private Button _closePopupButton;
        private TextMeshProUGUI _popupTitle;
        private TextMeshProUGUI _popupDescription;
        /// <summary>
        /// Set when a popup marks an item verified; OnInactive saves once and clears it, so several
        /// items viewed in one visit cause a single save.
        /// </summary>
        private bool _shouldSaveVerifiedData;
        /// <summary>
        /// Raised by RefreshUI when any item is unlocked but unverified, and consumed once in
        /// OnGameStatusNormalChanged.
        /// </summary>
        private bool _shouldShowHUDNoti;

        protected override void Awake()
        {
            base.Awake();

            _sb = new StringBuilder();

            _header = uiContainer.transform.Find("ImageIllust/ImageHeader/TextHeader").GetComponent<TextMeshProUGUI>();
            _closeAchievementButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
            _switchToIllustToggle = uiContainer.transform.Find("ToggleSwitch").GetComponent<Toggle>();

            // The four arrays share one length, the child count of Buttons, and slot i holds the
            // parts of the i-th child; every item's order must be a valid index into them.
            var achievementButtonsTransform = uiContainer.transform.Find("ImageIllust/Buttons");
            _achievementButtons = new Button[achievementButtonsTransform.childCount];
            _achievementTitles = new TextMeshProUGUI[achievementButtonsTransform.childCount];
            _notices = new GameObject[achievementButtonsTransform.childCount];
            _achievementCanvasGroups = new CanvasGroup[achievementButtonsTransform.childCount];
            for (int i = 0; i < achievementButtonsTransform.childCount; ++i)
            {
                _achievementButtons[i] = achievementButtonsTransform.GetChild(i).GetComponent<Button>();
                // Each button child needs Title and ImageNotice children, or Find returns null and
                // Awake throws a null reference.
                _achievementTitles[i] = _achievementButtons[i].transform.Find("Title").GetComponent<TextMeshProUGUI>();
                _notices[i] = _achievementButtons[i].transform.Find("ImageNotice").gameObject;
                _achievementCanvasGroups[i] = _achievementButtons[i].transform.GetComponent<CanvasGroup>();
            }

            _popup = uiContainer.transform.Find("PnlPopup").gameObject;
            _closePopupButton = _popup.transform.Find("PnlBoard/ButtonClosePopup").GetComponent<Button>();
            _popupTitle = _popup.transform.Find("PnlBoard/TextAchievementTitle").GetComponent<TextMeshProUGUI>();
            _popupDescription = _popup.transform.Find("PnlBoard/TextDescription").GetComponent<TextMeshProUGUI>();

            _shouldSaveVerifiedData = false;
        }

        public override void Bind()
        {
            base.Bind();

            this.BindToggleToHandler(_switchToIllustToggle, OnSwitchToIllustToggleClicked);
            this.BindButtonToHandler(_closeAchievementButton, Close);
            this.BindButtonToHandler(_closePopupButton, OnPopupCloseClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenAchievementUICommand>()
                .Subscribe(_ =>
                {
                    Show();
                })
                .DisposeWith(this);

            this.OnEvent<RestoreAchievementItemCommand>()
                .Subscribe(_ =>
                {
                    AchievementUI.ExecuteRestoreAchievementItem();
                })
                .DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ =>
                {
                    LocalizeUI();
                })
                .DisposeWith(this);

            // Debug builds also unlock an achievement when a dialogue change from the debug path
            // reports a completed event, following the same rule as OnQuestEndEvent.
            if (Debug.isDebugBuild)
            {
                this.OnEvent<DialogueDataChangedFromDebugEvent>()
                    .Where(a => a.EventDetailInfo != null)
                    .Where(a => a.EventDetailInfo.IsCompleted())
                    .Subscribe(cmd =>
                    {
                        ExecuteUnlockWelraviaAchievement(cmd.EventDetailInfo);
                    })
                    .DisposeWith(this);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            AchievementUI.PopupType = PopupType.NewScreen;

            LocalizeUI();

            // Cleared after LocalizeUI, whose RefreshUI may already have set it, so items pending
            // at initialization do not trigger the HUD notice.
            _shouldShowHUDNoti = false;
        }

        protected override void OnActive()
        {
            base.OnActive();

            // The popup is hidden on every activation so the screen opens on the list.
            // CheckAndShowNotice runs after activation because it only animates badges that are
            // active in the hierarchy.
            _popup.SetActive(false);
            CheckAndShowNotice();

            Publish(new HideCurrencyUICommand());
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            if (_shouldSaveVerifiedData)
            {
                GDEDataManager.Save();
                _shouldSaveVerifiedData = false;
            }

            // 중첩되면 HUD가 사라지지 않아서 main menu만 닫히도록 함
            if (MMTools.GameManager.GameStatus == GameStatus.MainMenu) {
                Publish(new ShowCurrencyUICommand());
            }
        }

        private void LocalizeUI()
        {
            _header.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Achievement);

            RefreshUI();
        }

        /// <summary>
        /// Redraws only once uFrame binding has finished and only for a true value, then sets
        /// ShouldRefreshUI back to false so a later true is again a change.
        /// </summary>
        public override void ShouldRefreshUIChanged(bool shouldRefresh)
        {
            base.ShouldRefreshUIChanged(shouldRefresh);

            if (!_isUFrameBindingFinished)
                return;

            if (!shouldRefresh)
                return;

            RefreshUI();

            if (shouldRefresh)
            {
                AchievementUI.ShouldRefreshUI = false;
            }
        }

        private void CheckAndShowNotice()
        {
            // Only unlocked, unverified items with a visible badge are animated; the punch of 0.6
            // in x and y over 0.5 seconds with 6 vibrations gives each pending badge a short
            // bounce.
            for (var i = 0; i < AchievementUI.AchievementItemCollection.Count; ++i)
            {
                if (!AchievementUI.AchievementItemCollection[i].GDEData.isUnlocked)    // 못 얻은 것은 검사 패스
                    continue;

                if (!AchievementUI.AchievementItemCollection[i].GDEData.isVerified && _notices[AchievementUI.AchievementItemCollection[i].GDEData.order].activeInHierarchy)
                {
                    _notices[AchievementUI.AchievementItemCollection[i].GDEData.order]
                        .transform
                        .DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1f);
                }
            }
        }

        private void SetIllustNotice()
        {
            var isAllUnlocked = DialogueLua.GetVariable("AllAchievementUnlocked").AsBool;
            if (isAllUnlocked)
            {
            }
        }

        private void RefreshUI()
        {
            Debug.Log("RefreshUI");
            // The loop counts items by position, but every write goes to the slot chosen by order;
            // for example, an item with order 3 sets title 3, badge 3 and colour 3 wherever it
            // sits in the collection.
            for (var i = 0; i < AchievementUI.AchievementItemCollection.Count; ++i)
            {
                // Stops once i reaches the button count, so items beyond the number of slots are
                // not drawn.
                if (i >= _achievementButtons.Length)
                    break;
                var achievementItemGDE = AchievementUI.AchievementItemCollection[i].GDEData;
                _achievementTitles[achievementItemGDE.order].text = ResourceManager.GetLocalizedText(achievementItemGDE.titleLocalKey);

                // unlocked but not verified ? then show notice
                if (!achievementItemGDE.isVerified && achievementItemGDE.isUnlocked)
                {
                    Debug.LogFormat("{0} should show noti",achievementItemGDE.name);
                    _notices[achievementItemGDE.order].SetActive(true);
                    _shouldShowHUDNoti = true;
                }
                else
                {
                    _notices[achievementItemGDE.order].SetActive(false);
                }

                // Unlocked titles are white and locked ones dark grey, both fully opaque.
                _achievementTitles[achievementItemGDE.order].color = achievementItemGDE.isUnlocked ? MMTools.HexToColorRGBA("ffffffff") : MMTools.HexToColorRGBA("535353ff");
            }
        }

        /// <summary>
        /// Public so a button's OnClick can pass its slot order. The depth entry pushed here
        /// carries OnPopupCloseClicked as its back action and is matched by the Pop on close.
        /// </summary>
        public void ShowPopup(int order)
        {
            SetPopupContent(order);
            _popup.SetActive(true);
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, OnPopupCloseClicked));
        }

        private void SetPopupContent(int order)
        {
            // Looks up by order, not by index, because order is what the button passes. With no
            // match an error is logged and the popup keeps its previous text, while ShowPopup
            // still opens it.
            var achievementItem = AchievementUI.AchievementItemCollection.FirstOrDefault(item => item.GDEData.order == order);
            if (achievementItem == null)
            {
                Debug.LogError("No achievement item ! Plz check button OnClick event");
                return;
            }

            var gdeData = achievementItem.GDEData;
            // The first view verifies the item: the flag is set on the in-memory GDE data, the
            // badge is hidden, and saving waits for OnInactive.
            if (!gdeData.isVerified)
            {
                _shouldSaveVerifiedData = true;
                gdeData.isVerified = true;
                _notices[order].SetActive(false);
            }
            _popupDescription.text = ResourceManager.GetLocalizedText(gdeData.descriptionLocalKey);
            // The localized title is wrapped in angle brackets, so a title First Step is shown as
            // <First Step>.
            _popupTitle.text = _sb.Clear().AppendFormat("<{0}>", ResourceManager.GetLocalizedText(gdeData.titleLocalKey)).ToString();
        }

        private void OnSwitchToIllustToggleClicked(bool isOn)
        {
            if (isOn)
            {
                // Only unlocked items are hidden to reveal the artwork behind them, made both
                // invisible and unclickable; locked items stay as they are.
                for (var i = 0; i < AchievementUI.AchievementItemCollection.Count; ++i)
                {
                    if (AchievementUI.AchievementItemCollection[i].GDEData.isUnlocked)
                    {
                        _achievementCanvasGroups[AchievementUI.AchievementItemCollection[i].GDEData.order].alpha = 0f;
                        _achievementButtons[AchievementUI.AchievementItemCollection[i].GDEData.order].interactable = false;
                    }
                }
            }
            else
            {
                // Turning the toggle off restores every slot, locked or not, by walking the
                // buttons rather than the items.
                for (var i = 0; i < _achievementButtons.Length; ++i)
                {
                    _achievementCanvasGroups[i].alpha = 1f;
                    _achievementButtons[i].interactable = true;
                }
            }
        }

        private void OnPopupCloseClicked()
        {
            _popup.SetActive(false);
            Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }

        protected override void OnQuestEndEvent(ConversationEvent data) {
            base.OnQuestEndEvent(data);

            if (data.ConversationInfo.EventDetailInfo.IsCompleted()) {
                ExecuteUnlockWelraviaAchievement(data.ConversationInfo.EventDetailInfo);
            }
        }

        protected override void OnLoadAllDataCompletedEvent()
        {
            base.OnLoadAllDataCompletedEvent();

            // Items are loaded before the first redraw because RefreshUI reads
            // AchievementItemCollection.
            ExecuteLoadAchievementItems();

            RefreshUI();
        }

        protected override void OnResetAllDataCompletedEvent()
        {
            base.OnResetAllDataCompletedEvent();
            
            // The reset runs before RefreshUI so titles, colours and badges reflect the cleared
            // data.
            AchievementUI.ExecuteResetAchievementItems();

            RefreshUI();
        }

        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            // Publishes the HUD new-notice command at most once for each time the flag is raised;
            // this override does not call the base method.
            if (_shouldShowHUDNoti)
            {
                _shouldShowHUDNoti = false;
                Publish(new ShowAchievementUINewNoticeCommand());
            }
        }
    }
}
