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

        // JOBS 16.2: in a level, without all-in-one the ads HUD shows "+reward"; in Normal status a watch less than 10
        // minutes ago shows the mm:ss cooldown with the button disabled, an older one the reward with the button enabled;
        // leaving Normal (the pause popup) stops the timer; buying all-in-one closes the HUD.
        [Fact]
        public void AdsHudShowsTheRewardOrTheCooldownAndClosesForAllInOne()
        {
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", DateTime.Now - TimeSpan.FromMinutes(5));
            EnterLevel();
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

        // JOBS 16.2: a player who owns all-in-one never sees the ads HUD.
        [Fact]
        public void AdsHudStaysClosedForAnAllInOneOwner()
        {
            EncryptedStorage.AddProductToPurchasedNCRMProductList("dorvivex.thephantomoftheopera.allinonepackagedc");
            EnterLevel();
            Assert.False(View<AdsHUDView>().uiContainer.activeInHierarchy);
        }
    }
}
