using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class AdsHudTests : GameTest
    {
        static AdsHUDView Build()
        {
            return UI.Build<AdsHUDView>("AdsHUD", c => c.AddComponent<Button>(), "TextTime", "ImageCost/Text");
        }

        // JOBS 16.2: without all-in-one the ads HUD shows "+reward"; in Normal status a watch less than 10 minutes ago shows
        // the mm:ss cooldown with the button disabled, an older one the reward with the button enabled; leaving Normal stops
        // the timer; buying all-in-one closes the HUD. A player who owns all-in-one never sees it.
        [Fact]
        public void AdsHudShowsTheRewardOrTheCooldownAndClosesForAllInOne()
        {
            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", DateTime.Now - TimeSpan.FromMinutes(5));
            var hud = Build();
            Run(0.1f);
            var button = hud.uiContainer.GetComponent<Button>();
            var time = UI.Find<TextMeshProUGUI>(hud, "TextTime");
            Assert.True(hud.uiContainer.activeSelf);
            Assert.Equal("+20", UI.Find<TextMeshProUGUI>(hud, "ImageCost/Text").text);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Run(0.1f);
            Assert.False(button.interactable);
            Assert.True(time.gameObject.activeSelf);
            Assert.Matches("^0[45]:[0-5][0-9]$", time.text);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            Assert.False(time.gameObject.activeSelf);

            EncryptedStorage.SetDateTime("Key_LastWatchAdsDate", DateTime.Now - TimeSpan.FromMinutes(11));
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            Run(0.1f);
            Assert.True(button.interactable);
            Assert.True(hud.uiContainer.transform.Find("ImageCost").gameObject.activeSelf);

            Publish(new PurchasedNCRMProductEvent { RMProductID = "dorvivex.thephantomoftheopera.allinonepackage" });
            Assert.False(hud.uiContainer.activeSelf);

            EncryptedStorage.AddProductToPurchasedNCRMProductList("dorvivex.thephantomoftheopera.allinonepackagedc");
            var owned = Build();
            Run(0.1f);
            Assert.False(owned.uiContainer.activeSelf);
        }
    }
}
