/*
 * Shows a HUD button that offers a currency reward for watching an ad, with a cooldown countdown
 * between rewards. Awake finds the child widgets and hides the container. Initialize then shows
 * the view unless either all-in-one package was bought, and loads the reward amount. While the
 * view is active and the game status is Normal, a coroutine counts down the remaining time from
 * the stored last-watch date and keeps the button disabled until it runs out. A click checks the
 * internet connection and opens a modal popup. The popup's watch button publishes
 * RequestAdsCommand; success grants currency, stores the current time and restarts the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using GameDataEditor;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Welravia
{
    public class AdsHUDView : AdsHUDViewBase
    {
        private StringBuilder _updateTimerStringBuilder = new StringBuilder();
        private Button _hudButton;
        private GameObject _costImage;
        private TMPro.TextMeshProUGUI _timeRemainingText;
        /// <summary>
        /// Handle to the running countdown, kept so each restart can stop the old one first and
        /// only one coroutine writes the label.
        /// </summary>
        private Coroutine _adsTimeWaitingCoroutine;
        /// <summary>
        /// Reward amount read in SetRewardCrown and shown in both the cost label and the popup
        /// footer.
        /// </summary>
        private int _rewardCrown;
        private TMPro.TextMeshProUGUI _costText;

        protected override void Awake()
        {
            base.Awake();
            _hudButton = uiContainer.GetComponent<Button>();
            _timeRemainingText = uiContainer.transform.Find("TextTime").GetComponent<TMPro.TextMeshProUGUI>();
            _costImage = uiContainer.transform.Find("ImageCost").gameObject;
            _costText = _costImage.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            // The container starts hidden; Setup decides whether Show is called.
            uiContainer.gameObject.SetActive(false);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_hudButton, OnAdsHUDButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            // Buying either package while the view is active closes it, removing the ad offer.
            this.OnEvent<PurchasedNCRMProductEvent>()
                .Where(_ => BaseUI.IsActive)
                .Where(a => string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackage") || string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackagedc"))
                .Subscribe(_ =>
                {
                    this.Close();
                }).DisposeWith(this);
            
            // The countdown runs only while the status is Normal; it restarts from the stored
            // date, so time spent in other states still counts.
            this.OnEvent<GameStatusChangedEvent>()
                .Where(_ => BaseUI.IsActive)
                .Where(a => a.Status == GameStatus.Normal)
                .Subscribe(_ =>
                {
                    UpdateAdsTimer();
                }).DisposeWith(this);
            
            // Any non-Normal status stops the countdown and hides the time label.
            this.OnEvent<GameStatusChangedEvent>()
                .Where(_ => BaseUI.IsActive)
                .Where(a => a.Status != GameStatus.Normal)
                .Subscribe(_ =>
                {
                    StopTimer();
                }).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();
            Setup();
        }

        protected override void OnActive()
        {
            UpdateAdsTimer();
        }

        protected override void OnInactive()
        {
            StopTimer();
            // Deactivation hides the button object itself, not just the timer.
            _hudButton.gameObject.SetActive(false);
        }

        public override void Show()
        {
            if (BaseUI.IsActive == false)
            {
                BaseUI.IsActive = true;
            }
        }

        public override void Close()
        {
            BaseUI.IsActive = false;
        }

        private void Setup()
        {
            // Shown only when neither package is recorded as purchased; the reward label is filled
            // either way.
            if (!EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") &&
                !EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc"))
            {
                this.Show();
            }

            SetRewardCrown();
        }

        private void SetRewardCrown()
        {
            var repeatableData = new GDEProductReward_RepeatableData(GDEItemKeys.ProductReward_Repeatable_RepeatableRewardProduct_Ads);
            _rewardCrown = repeatableData.rewardVirtualMoney;
            _costText.text = "+" + _rewardCrown;
        }

        private void UpdateAdsTimer()
        {
            // Stopping the previous coroutine first keeps two countdowns from racing on the same
            // label and button.
            if (_adsTimeWaitingCoroutine != null)
            {
                StopCoroutine(_adsTimeWaitingCoroutine);
            }
            
            _adsTimeWaitingCoroutine = StartCoroutine(UpdateAdsTimerCoroutine());
        }

        private IEnumerator UpdateAdsTimerCoroutine()
        {
            // Remaining time is re-read from storage on every tick rather than decremented, so the
            // display follows the real clock. WaitForSecondsRealtime ignores Time.timeScale.
            var timespan = EncryptedStorage.GetTimeRemainingTimespan("Key_LastWatchAdsDate");
            var sb = new StringBuilder();
            _hudButton.interactable = false;
            _timeRemainingText.gameObject.SetActive(true);
            _costImage.gameObject.SetActive(false);
            
            // Only the Minutes and Seconds components are formatted; 125 seconds shows "02:05",
            // and so does 3725 seconds.
            while (timespan.TotalSeconds > Double.Epsilon)
            {
                sb.Clear();
                sb.AppendFormat("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);
                _timeRemainingText.text = sb.ToString();
                yield return new WaitForSecondsRealtime(1f);
                timespan = EncryptedStorage.GetTimeRemainingTimespan("Key_LastWatchAdsDate");
            }
            
            // When the cooldown is over, the cost image replaces the time label and the button
            // becomes clickable.
            _timeRemainingText.gameObject.SetActive(false);
            _costImage.gameObject.SetActive(true);
            _hudButton.interactable = true;
        }

        private void StopTimer()
        {
            if (_adsTimeWaitingCoroutine != null)
            {
                StopCoroutine(_adsTimeWaitingCoroutine);
            }
            
            // Leaves the button's interactable state and the cost image as they were.
            _timeRemainingText.gameObject.SetActive(false);
        }

        private void OnAdsHUDButtonClicked()
        {
            // The popup opens only if the connectivity check succeeds; nothing runs on failure.
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(ShowAdsPopup, null));
        }

        private void ShowAdsPopup()
        {
            uFrame.Kernel.uFrameKernel.EventAggregator.Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Ads),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_AdsPopup_Desc),
                Footer1 = String.Format(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_RewardWithCrownIcon), _rewardCrown),
                Button1Callback = new UnityAction(RequestAds),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_WatchAds),
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Close)
            });
        }

        private void RequestAds()
        {
            // Disabled so repeated taps cannot send several requests. It is re-enabled by a failed
            // connectivity check or by RewardFailCallback, and on success by the countdown
            // finishing.
            _hudButton.interactable = false;
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(() =>
                {
                    this.Publish(new RequestAdsCommand()
                    {
                        CallbackOnSuccess = RewardSuccessCallback,
                        CallbackOnFail = RewardFailCallback
                    });
                },
                () =>
                {
                    _hudButton.interactable = true;
                }));
        }

        private void RewardSuccessCallback()
        {
            // The amount is read again from game data here instead of using _rewardCrown.
            var repeatableData =
                new GDEProductReward_RepeatableData(GDEItemKeys.ProductReward_Repeatable_RepeatableRewardProduct_Ads);
            int rewardCrown = repeatableData.rewardVirtualMoney;
            EncryptedStorage.IncreaseCurrency(rewardCrown);
            // Storing the current time starts the cooldown that UpdateAdsTimerCoroutine measures
            // against.
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", DateTime.Now);
            
            if (_adsTimeWaitingCoroutine != null)
            {
                StopCoroutine(_adsTimeWaitingCoroutine);
            }
            
            _adsTimeWaitingCoroutine = StartCoroutine(UpdateAdsTimerCoroutine());
        }

        private void RewardFailCallback()
        {
            // A failed ad only re-enables the button; no date is stored, so no cooldown starts.
            _hudButton.interactable = true;
        }
    }
}
