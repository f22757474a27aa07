using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class AdsHudTests : LevelUITest
    {
        const string Pause = "_GameSceneRoot/GameUICanvas/PauseUI/UIContainer/ButtonClose";

        // In a level, without all-in-one the ads HUD shows "+reward"; in Normal status a watch less than 10
        // minutes ago shows the mm:ss cooldown with the button disabled, an older one the reward with the button enabled;
        // leaving Normal (the pause popup) stops the timer; buying all-in-one closes the HUD.
        [Fact]
        public void AdsHudShowsTheRewardOrTheCooldownAndClosesForAllInOne()
        {
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", DateTime.Now - TimeSpan.FromMinutes(5));
            PlayToLevel();
            Run(0.1f);
            var hud = View<AdsHUDView>();
            var button = hud.uiContainer.GetComponent<Button>();
            var time = Find<TextMeshProUGUI>(hud, "TextTime");
            Assert.True(hud.uiContainer.activeInHierarchy);
            Assert.Equal("+20", Find<TextMeshProUGUI>(hud, "ImageCost/Text").text);
            Assert.False(button.interactable);
            Assert.True(time.gameObject.activeSelf);
            Assert.Matches("^0[45]:[0-5][0-9]$", time.text);

            Tap(Hud + "ButtonPause");
            Assert.False(time.gameObject.activeSelf);

            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", DateTime.Now - TimeSpan.FromMinutes(11));
            Tap(Pause);
            Run(0.1f);
            Assert.True(button.interactable);
            Assert.True(Find<Transform>(hud, "ImageCost").gameObject.activeSelf);

            Publish(new PurchasedNCRMProductEvent { RMProductID = "dorvivex.thephantomoftheopera.allinonepackage" });
            Assert.False(hud.uiContainer.activeInHierarchy);
        }

        static BaseModalPopupUIView Modal { get { return UnityEngine.Object.FindObjectOfType<BaseModalPopupUIView>(); } }

        /// Taps the ads button, then "watch" in the popup that shows the reward.
        static void AskForAnAd(AdsHUDView hud)
        {
            Tap(hud.uiContainer);
            var watch = Modal.uiContainer.transform.Find("PnlPopupUI/BtnGroup/BtnButton1").gameObject;
            Assert.True(RunUntil(() => watch.activeInHierarchy, 2f), "no ads popup");
            Tap(watch);
            Run(0.2f);
        }

        // "watch" asks the ad service for an ad: a failed ad pays nothing and leaves the button free; an ad
        // played to the end pays the reward and starts the cooldown.
        [Fact]
        public void AnAdWatchedToTheEndPaysTheRewardAndAFailedOnePaysNothing()
        {
            PlayToLevel();
            var hud = View<AdsHUDView>();
            var button = hud.uiContainer.GetComponent<Button>();
            var crowns = EncryptedStorage.GetCurrency();

            Ads.Advertising.FailsToShow = true;
            AskForAnAd(hud);
            Run(Ads.Advertising.PlaySeconds + 0.5f);
            Assert.Equal(crowns, EncryptedStorage.GetCurrency());
            Assert.True(button.interactable);

            Ads.Advertising.FailsToShow = false;
            AskForAnAd(hud);
            Assert.Equal(crowns, EncryptedStorage.GetCurrency());   // the ad still plays
            Assert.True(RunUntil(() => EncryptedStorage.GetCurrency() == crowns + 20, 3f), "no reward");
            Run(0.1f);
            Assert.False(button.interactable);
            Assert.Matches("^(10:00|09:5[0-9])$", Find<TextMeshProUGUI>(hud, "TextTime").text);
        }

        // A player who owns all-in-one never sees the ads HUD.
        [Fact]
        public void AdsHudStaysClosedForAnAllInOneOwner()
        {
            EncryptedStorage.AddProductToPurchasedNCRMProductList("dorvivex.thephantomoftheopera.allinonepackagedc");
            PlayToLevel();
            Assert.False(View<AdsHUDView>().uiContainer.activeInHierarchy);
        }
    }
}
