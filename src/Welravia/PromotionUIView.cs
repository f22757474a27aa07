/*
 * Shows a promotion banner with a live countdown and hides the banner once the offer runs out or
 * is bought. Open and close commands from the event bus show or close the view. A purchase event
 * for either of two product IDs closes it, and so does a storage refresh that finds either product
 * already bought. Activation starts a coroutine that redraws the remaining time every real-time
 * second, deactivation stops it, and pressing the banner publishes a command that opens the in-app
 * shop.
 */
using System;
using System.Collections;
using System.Text;
using GameDataEditor;
using TMPro;
using uFrame.MVVM.Bindings;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Debug = UnityEngine.Debug;
using uFrame.Kernel;

namespace Welravia
{
	public class PromotionUIView : PromotionUIViewBase
	{
		private Button _promotionButton;
		private Transform _promotionTimeRemaining;
		private TextMeshProUGUI _promotionTimeRemainingText;
		
		protected override void Awake()
		{
			base.Awake();

			_promotionButton = uiContainer.transform.Find("Root/ButtonBanner").GetComponent<Button>();
			_promotionTimeRemaining = uiContainer.transform.Find("Root/PromotionTimeRemaining");
			_promotionTimeRemainingText = _promotionTimeRemaining.Find("Text").GetComponent<TextMeshProUGUI>();
		}

		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();

			this.OnEvent<OpenPromotionUICommand>().Subscribe(_ =>
			{
				Show();
			}).DisposeWith(this);

			this.OnEvent<ClosePromotionUICommand>().Subscribe(_ =>
			{
				Close();
			}).DisposeWith(this);

			this.OnEvent<PurchasedNCRMProductEvent>()
				.Where(a =>
					string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackage") ||
					string.Equals(a.RMProductID, "dorvivex.thephantomoftheopera.allinonepackagedc"))
				.Subscribe(_ =>
				{
					Close();
				})
				.DisposeWith(this);
			
			// Unlike the purchase event above, this reads the stored purchase state, so any
			// refresh that shows either product as bought closes the banner.
			this.OnEvent<EncryptedStorage.EncryptedStorageRefreshedEvent>()
				.Where(_ => EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackage") || EncryptedStorage.IsNCRMPurchased("dorvivex.thephantomoftheopera.allinonepackagedc"))
				.Subscribe(_ =>
				{
					Close();
				}).DisposeWith(this);
		}

		public override void Bind()
		{
			base.Bind();

			_promotionButton.BindButtonToHandler(this, OnPromotionButtonClicked);
		}

		protected override void OnActive()
		{
			base.OnActive();
			StartCoroutine(UpdatePromotionTimer());
		}

		protected override void OnInactive()
		{
			base.OnInactive();
			// Stops the countdown coroutine; the next activation restarts it with a freshly read
			// remaining time.
			StopAllCoroutines();
		}
		
		private void OnPromotionButtonClicked()
		{
			Publish<OpenIAPShopCommand>();
		}

		private IEnumerator UpdatePromotionTimer()
		{
			var sb = new StringBuilder();
			var timespan = EncryptedStorage.GetTimeRemainingTimespan("Key_AllInOnePromotionStartDate");
			_promotionTimeRemaining.gameObject.SetActive(true);

			// 보여주어야 하는 시간이 0초가 아니면 계속 갱신한다.
			while (timespan.TotalSeconds > double.Epsilon)
			{
				sb.Clear();
				sb.AppendFormat(
					ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_PromotionTimeRemaining),
					timespan.Hours, timespan.Minutes, timespan.Seconds);
				_promotionTimeRemainingText.text = sb.ToString();

				// A real-time wait keeps the countdown stepping once per second even when the
				// game's time scale is changed or set to zero.
				yield return new WaitForSecondsRealtime(1f);
				timespan = EncryptedStorage.GetTimeRemainingTimespan("Key_AllInOnePromotionStartDate");
			}

			// 끝내야 하는 시간이 0초이면 Promotion을 닫는다.
			_promotionTimeRemaining.gameObject.SetActive(false);
			_promotionButton.gameObject.SetActive(false);
		}
	}
}
