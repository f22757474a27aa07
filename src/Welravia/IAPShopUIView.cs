/*
 * Runs the in-app shop screen. It finds its buttons in the UI hierarchy, wraps each purchasable
 * card in an RMProduct subclass, and wires the rewarded-ad and social reward buttons. Initialize
 * builds the cards once; after that each card refreshes itself when IAPHelper announces
 * initialization, and package cards also react to purchase events. Opening the shop checks
 * connectivity before calling Show, and OnActive then shows the currency bar, restarts the ad
 * cooldown and decides whether the discounted all-in-one card is visible. The ad flow disables its
 * button, requests an ad, credits currency on success and stores the watch time that the cooldown
 * counts down from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GameDataEditor;
using TMPro;
using UniRx;
using Welravia;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Welravia
{
    public class IAPShopUIView : IAPShopUIViewBase
    {
        private Button _adsButton;
        private Transform _adsTimeWaiting;
        private TextMeshProUGUI _adsTimeWaitingText;
        /// <summary>
        /// Handle of the running cooldown coroutine. Both places that start a countdown stop the
        /// previous one first, so only one loop updates the label at a time.
        /// </summary>
        private Coroutine _adsTimeWaitingCoroutine;
        private TextMeshProUGUI _adsRewardText;

        private Button _snsRewardPopupButton;

        private Button _restorePurchaseButton;
        private TextMeshProUGUI _restorePurchaseText;

        /// <summary>
        /// Keyed by store product ID and filled once by BuildProduct. CheckIfShowPromotionPackage
        /// indexes the discounted all-in-one key directly, so that entry must exist.
        /// </summary>
        private Dictionary<string, RMProduct> _currencyProductDict = new Dictionary<string, RMProduct>();
        private Dictionary<string, RMProduct> _packageProductDict = new Dictionary<string, RMProduct>();

        #region RMProduct Classes

        /// <summary>
        /// Base for one shop card. It binds the card's ButtonPurchase child to the virtual click
        /// handler and reruns the virtual Setup each time IAPHelper publishes its initialized
        /// event, so card state can refresh once store data is ready.
        /// </summary>
        public class RMProduct
        {
            protected string _rmProductID;

            protected Button _purchaseButton;

            protected GameObject _gameObject;

            public RMProduct(GameObject go, string rmProductID)
            {
                _rmProductID = rmProductID;
                _purchaseButton = go.transform.Find("ButtonPurchase").GetComponent<Button>();
                _purchaseButton.onClick.AddListener(OnPurchaseButtonClicked);

                _gameObject = go;

                // Setup is not called here because the base constructor runs before the subclass
                // constructor assigns its own fields, and an override would see them still null.
                // Each subclass calls Setup at the end of its own constructor instead.
                uFrameKernel.Instance.OnEvent<IAPHelper.IAPHelperInitializedEvent>().Subscribe(_ => { Setup(); });
            }

            public virtual void Setup()
            {
            }

            public virtual void OnPurchaseButtonClicked()
            {
            }

            public void SetActive(bool active)
            {
                _gameObject.SetActive(active);
            }
        }

        public class RMProductCurrency : RMProduct
        {
            private TextMeshProUGUI _priceText;

            public RMProductCurrency(GameObject go, string rmProductID) : base(go, rmProductID)
            {
                _priceText = go.transform.Find("ButtonPurchase/TextPrice").GetComponent<TextMeshProUGUI>();
                // Fills the price with whatever IAPHelper returns now; the initialized-event
                // subscription from the base constructor refreshes it later.
                Setup();
            }

            public override void Setup()
            {
                base.Setup();
                _priceText.text = IAPHelper.GetPriceText(_rmProductID);
            }

            public override void OnPurchaseButtonClicked()
            {
                base.OnPurchaseButtonClicked();
                IAPHelper.BuyProduct(_rmProductID);
            }
        }

        public class RMProductPackage : RMProduct
        {
            private Transform _purchaseCompleted;

            public RMProductPackage(GameObject go, string productID) : base(go, productID)
            {
                _purchaseCompleted = go.transform.Find("PurchaseCompleted");
                _purchaseCompleted.gameObject.SetActive(false);

                // A purchase event for this card's ID or for either all-in-one ID locks this card.
                // Buying an all-in-one package therefore marks every package card as completed at
                // once.
                uFrameKernel.Instance.OnEvent<PurchasedNCRMProductEvent>().Where(a =>
                        string.Equals(a.RMProductID, _rmProductID) || string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackage") || string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackagedc"))
                    .Subscribe(_ =>
                    {
                        _purchaseButton.interactable = false;
                        _purchaseCompleted.gameObject.SetActive(true);
                    });

                Setup();
            }

            public override void Setup()
            {
                base.Setup();
                // Applies the same rule as the event filter, but against stored purchases, so a
                // card built or refreshed after the purchase also shows as completed. Nothing here
                // re-enables the button once it is locked.
                if (EncryptedStorage.IsNCRMPurchased(_rmProductID) || EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") || EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc"))
                {
                    _purchaseButton.interactable = false;
                    _purchaseCompleted.gameObject.SetActive(true);
                }
            }

            public override void OnPurchaseButtonClicked()
            {
                base.OnPurchaseButtonClicked();
                // Package cards are not bought directly; the click only requests the package popup
                // for this ID.
                uFrameKernel.Instance.Publish(new OpenPackagePopupCommand { PackageProductID = _rmProductID });
            }
        }

        #endregion

        protected override void Awake()
        {
            base.Awake();

            var contents = uiContainer.transform.Find("Root/Contents");

            _adsButton = contents.Find("PanelFreeCharge/FreeCharge/ButtonAds").GetComponent<Button>();
            _adsTimeWaiting = _adsButton.transform.Find("WaitingTime");
            _adsTimeWaitingText = _adsTimeWaiting.Find("Text").GetComponent<TextMeshProUGUI>();
            _adsRewardText = _adsButton.transform.Find("Reward/Text").GetComponent<TextMeshProUGUI>();

            _snsRewardPopupButton = contents.Find("PanelFreeCharge/FreeCharge/ButtonSNS").GetComponent<Button>();

            _restorePurchaseButton = contents.Find("PanelPackageProducts/ButtonRestore").GetComponent<Button>();
            _restorePurchaseText = _restorePurchaseButton.transform.Find("ImageIcon/Text").GetComponent<TextMeshProUGUI>();

            _restorePurchaseButton.gameObject.SetActive(false);
        }

        //==============================================================================================
        // Bind
        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_adsButton, OnAdsButtonClicked);
            this.BindButtonToHandler(_snsRewardPopupButton, OnSNSRewardPopupButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // DisposeWith ties both subscriptions to this view's lifetime.
            this.OnEvent<OpenIAPShopCommand>().Subscribe(_ => OnOpenIAPShop()).DisposeWith(this);
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ => LocalizeUI()).DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Paired with the hide command in OnInactive, so the currency bar is visible only
            // while this screen is active.
            this.Publish(new ShowCurrencyUICommand());

            UpdateAdsTimer();

            CheckIfShowPromotionPackage();
        }

        protected override void OnInactive()
        {
            this.Publish(new HideCurrencyUICommand());

            base.OnInactive();

            StopAdsTimer();
        }

        protected override void Initialize()
        {
            base.Initialize();

            IAPShopUI.PopupType = PopupType.OnScreen;

            // BuildProduct uses Dictionary.Add, which throws on a duplicate key, so it relies on
            // Initialize running once per view.
            BuildProduct();
            LocalizeUI();
            SetRewardPrice();
        }

        private void BuildProduct()
        {
            var contents = uiContainer.transform.Find("Root/Contents");

            // Cards are matched to product IDs by child index. The order of children under each
            // container must match the order of the Add calls, and an index past the last child
            // fails.
            Transform currencyProductTrans = contents.Find("PanelCurrencyProducts/CurrencyProducts");

            _currencyProductDict.Add("dorvivex.thephantomoftheopera.currency600", new RMProductCurrency(currencyProductTrans.GetChild(0).gameObject, "dorvivex.thephantomoftheopera.currency600"));
            _currencyProductDict.Add("dorvivex.thephantomoftheopera.currency1050", new RMProductCurrency(currencyProductTrans.GetChild(1).gameObject, "dorvivex.thephantomoftheopera.currency1050"));
            _currencyProductDict.Add("dorvivex.thephantomoftheopera.currency2200", new RMProductCurrency(currencyProductTrans.GetChild(2).gameObject, "dorvivex.thephantomoftheopera.currency2200"));

            Transform packageProductTrans = contents.Find("PanelPackageProducts/ScrollRect/Viewport/Content");

            _packageProductDict.Add("dorvivex.thephantomoftheopera.allinonepackagedc", new RMProductPackage(packageProductTrans.GetChild(0).gameObject, "dorvivex.thephantomoftheopera.allinonepackagedc"));
            _packageProductDict.Add("dorvivex.thephantomoftheopera.allinonepackage", new RMProductPackage(packageProductTrans.GetChild(1).gameObject, "dorvivex.thephantomoftheopera.allinonepackage"));
            _packageProductDict.Add("dorvivex.thephantomoftheopera.chapter1chapter2package", new RMProductPackage(packageProductTrans.GetChild(2).gameObject, "dorvivex.thephantomoftheopera.chapter1chapter2package"));
            _packageProductDict.Add("dorvivex.thephantomoftheopera.chapter3package", new RMProductPackage(packageProductTrans.GetChild(3).gameObject, "dorvivex.thephantomoftheopera.chapter3package"));
            _packageProductDict.Add("dorvivex.thephantomoftheopera.chapter4chapter5package", new RMProductPackage(packageProductTrans.GetChild(4).gameObject, "dorvivex.thephantomoftheopera.chapter4chapter5package"));
        }

        // allInOnePackage 구매 시, allInOnePackageDC 제거
        private void CheckIfShowPromotionPackage()
        {
            // For example, if the full package is bought but the discounted one is not, the
            // discounted card is hidden and the method stops. If the discounted one is not bought,
            // it shows only while the promotion time remaining is strictly positive: 90 seconds
            // left shows it, while zero or less hides it. If the discounted one is bought, its
            // visibility is left as it is and Setup has already shown its completed overlay.
            if (EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") && !EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc"))
            {
                _packageProductDict["dorvivex.thephantomoftheopera.allinonepackagedc"].SetActive(false);
                return;
            }

            if (!EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc"))
            {
                var timeSpan = EncryptedStorage.GetTimeRemainingTimespan("Key_AllInOnePromotionStartDate");

                if (timeSpan.TotalSeconds > double.Epsilon)
                {
                    _packageProductDict["dorvivex.thephantomoftheopera.allinonepackagedc"].SetActive(true);
                }
                else
                {
                    _packageProductDict["dorvivex.thephantomoftheopera.allinonepackagedc"].SetActive(false);
                }
            }
        }

        private void LocalizeUI()
        {
            _restorePurchaseText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PurchaseRecovery);
        }

        private void SetRewardPrice()
        {
            GDEProductReward_RepeatableData data = new GDEProductReward_RepeatableData(GDEItemKeys.ProductReward_Repeatable_RepeatableRewardProduct_Ads);
            // Shows the reward amount from game data with a leading plus, so a reward of 30 reads
            // "+ 30". RewardSuccessCallback reads the same record to credit that amount.
            _adsRewardText.text = "+ " + data.rewardVirtualMoney;
        }

        public void OnRestorePurchaseButtonClicked()
        {
            // The restore request runs only through the connectivity check's success callback.
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(() =>
            {
                IAPHelper.RestorePurchases();
            }));
        }

        //==============================================================================================
        private void OnOpenIAPShop()
        {
            // Show runs only if the connectivity check calls it back.
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(Show));
        }

        private void OnSNSRewardPopupButtonClicked()
        {
            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(() =>
            {
                this.Publish(new OpenSNSRewardPopupCommand());
            }));
        }

        //==============================================================================================
        private void OnAdsButtonClicked()
        {
            // Disabled first so repeated taps cannot queue several ad requests. The check's second
            // callback and RewardFailCallback both restore the button, while on success the
            // cooldown coroutine decides when it becomes usable again.
            _adsButton.interactable = false;

            StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(() =>
            {
                this.Publish(new RequestAdsCommand { CallbackOnSuccess = RewardSuccessCallback, CallbackOnFail = RewardFailCallback });
            }, () =>
            {
                _adsButton.interactable = true;
            }));
        }

        private void RewardSuccessCallback()
        {
            GDEProductReward_RepeatableData data = new GDEProductReward_RepeatableData(GDEItemKeys.ProductReward_Repeatable_RepeatableRewardProduct_Ads);
            var amount = data.rewardVirtualMoney;
            EncryptedStorage.IncreaseCurrency(amount);

            // The cooldown reads its remaining time from this key, so storing the current time
            // starts a fresh wait.
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", System.DateTime.Now);
            if (_adsTimeWaitingCoroutine != null)
                StopCoroutine(_adsTimeWaitingCoroutine);

            // The restarted countdown keeps the button disabled and the waiting label shown until
            // the stored key reports no time left.
            _adsTimeWaitingCoroutine = StartCoroutine(UpdateAdsTimerCoroutine());
        }

        private void RewardFailCallback()
        {
            _adsButton.interactable = true;
        }

        private void UpdateAdsTimer()
        {
            if (_adsTimeWaitingCoroutine != null)
                StopCoroutine(_adsTimeWaitingCoroutine);

            _adsTimeWaitingCoroutine = StartCoroutine(UpdateAdsTimerCoroutine());
        }

        private IEnumerator UpdateAdsTimerCoroutine()
        {
            // The remaining time is read again after each one-second wait, so the display follows
            // the stored time rather than counting down locally.
            var timespan = EncryptedStorage.GetTimeRemainingTimespan("Key_LastWatchAdsDate");

            StringBuilder sb = new StringBuilder();

            // The button is disabled even when no time remains. In that case the loop is skipped
            // and the button is re-enabled before the first yield, within the same StartCoroutine
            // call.
            _adsButton.interactable = false;

            _adsTimeWaiting.gameObject.SetActive(true);
            while (timespan.TotalSeconds > double.Epsilon)
            {
                sb.Clear();
                // Uses the Minutes and Seconds components, so 125 seconds left shows 02:05.
                // Minutes ranges from 0 to 59, so whole hours are not displayed.
                sb.AppendFormat("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);
                _adsTimeWaitingText.text = sb.ToString();
                // A realtime wait ignores Time.timeScale, so the countdown keeps ticking when time
                // is scaled down.
                yield return new WaitForSecondsRealtime(1);

                timespan = EncryptedStorage.GetTimeRemainingTimespan("Key_LastWatchAdsDate");
            }

            _adsTimeWaiting.gameObject.SetActive(false);

            _adsButton.interactable = true;
        }

        private void StopAdsTimer()
        {
            if (_adsTimeWaitingCoroutine != null)
                StopCoroutine(_adsTimeWaitingCoroutine);

            // Only the label is hidden, and the button keeps whatever state the coroutine last
            // set. The restart in OnActive recomputes both.
            _adsTimeWaiting.gameObject.SetActive(false);
        }
    }
}
