/*
 * Two purchase popups for in-app products. The base view shows the product's price next to a
 * comparison product's price, and recomputes both when the purchase helper reports it is
 * initialized. On a purchase event for its own ID it disables the button and shows a purchased
 * mark. The promotion variant also runs a realtime countdown while enabled, disables purchase when
 * the promotion time runs out, and stops the countdown on purchase.
 */
using UniRx;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine.UI;
using GameDataEditor;

namespace Welravia
{
    public class PackagePromotionPopupView : PackagePromotionPopupViewBase
    {
        /// <summary>
        /// Key passed to EncryptedStorage.GetTimeRemainingTimespan to read this promotion's
        /// remaining time.
        /// </summary>
        public string promotionStartDateOPKey;

        private Transform _promotionTimeRemaining;
        private TextMeshProUGUI _promotionTimeRemainingText;

        private Coroutine _updatePromotionTimerCoroutine;

        /// <summary>
        /// The countdown restarts on each enable and is stopped on disable, so it only runs while
        /// the popup is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _updatePromotionTimerCoroutine = StartCoroutine(UpdatePromotionTimer());
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            StopPromotionTimer();
        }

        protected override void Awake()
        {
            base.Awake();   

            _promotionTimeRemaining = uiContainer.transform.Find("PromotionTimeRemaining");
            _promotionTimeRemainingText = _promotionTimeRemaining.Find("Text").GetComponent<TextMeshProUGUI>();
        }

        protected override void OnPurchaseCompleted()
        {
            base.OnPurchaseCompleted();

            StopPromotionTimer();
        }

        IEnumerator UpdatePromotionTimer()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Button and label are turned on up front; if no time is left, the loop is skipped and
            // both are turned off again immediately.
            TimeSpan timespan = EncryptedStorage.GetTimeRemainingTimespan(promotionStartDateOPKey);
            purchaseButton.interactable = true;
            _promotionTimeRemaining.gameObject.SetActive(true);

            while (timespan.TotalSeconds > double.Epsilon)
            {
                // Update Promotion Timer Text
                sb.Clear();
                // Only the Hours, Minutes and Seconds parts are passed to the localized format
                // string, as arguments 0, 1 and 2.
                sb.AppendFormat(ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PromotionTimeRemaining), timespan.Hours, timespan.Minutes, timespan.Seconds);
                _promotionTimeRemainingText.text = sb.ToString();

                // Wait 1 seconds
                yield return new WaitForSecondsRealtime(1.0f);

                // Remaining time is reread from storage after each one-second realtime wait rather
                // than decremented locally.
                timespan = EncryptedStorage.GetTimeRemainingTimespan(promotionStartDateOPKey);
            }

            _promotionTimeRemaining.gameObject.SetActive(false);
            purchaseButton.interactable = false;
        }

        void StopPromotionTimer()
        {
            if (_updatePromotionTimerCoroutine != null)
            {
                StopCoroutine(_updatePromotionTimerCoroutine);
            }

            if (_promotionTimeRemaining != null)
            {
                _promotionTimeRemaining.gameObject.SetActive(false);
            }
        }
    }

    public class PackagePopupView : PackagePopupViewBase
    {
        /// <summary>
        /// Product whose price fills _originPriceText for comparison; rmProductID is the product
        /// bought, and it is matched against purchase events and the root popup's open command.
        /// </summary>
        public string comparisonRMProductID;
        public string rmProductID;

        public Button purchaseButton;
        public Image purchasedImage;
        protected TextMeshProUGUI _purchaseCompletedText;

        public TextMeshProUGUI _originPriceText;
        public TextMeshProUGUI _priceText;

        protected override void Awake()
        {
            base.Awake();
            purchasedImage.gameObject.SetActive(false);
            _purchaseCompletedText = purchaseButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Purchase events for other products are filtered out by ID.
            this.OnEvent<PurchasedNCRMProductEvent>().Where(a => string.Equals(rmProductID, a.RMProductID)).Subscribe(_ => OnPurchaseCompleted()).DisposeWith(this);
            this.OnEvent<IAPHelper.IAPHelperInitializedEvent>().Subscribe(_ => SetPriceText()).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            SetPriceText();
        }

        void SetPriceText()
        {
            _originPriceText.text = IAPHelper.GetPriceText(comparisonRMProductID);
            _priceText.text = IAPHelper.GetPriceText(rmProductID);
        }

        /// <summary>
        /// Virtual so the promotion popup can also stop its countdown. The button stays
        /// non-interactable afterwards, and its label is replaced with the localized
        /// purchase-completed text.
        /// </summary>
        protected virtual void OnPurchaseCompleted()
        {
            purchaseButton.interactable = false;
            purchasedImage.gameObject.SetActive(true);

            _purchaseCompletedText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PurchaseCompleted);
        }

        public void OnPurchaseButtonClicked()
        {
            IAPHelper.BuyProduct(rmProductID);
        }
    }        
}
