using System.Collections.Generic;
using System.Linq;
using Host;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class ShopTests : GameTest
    {
        const string Chapter12 = "dorvivex.thephantomoftheopera.chapter1chapter2package";
        const string Chapter3 = "dorvivex.thephantomoftheopera.chapter3package";

        readonly List<string> _purchased = new List<string>();

        public ShopTests()
        {
            PlayToMainMenu();
            Assert.True(IAPHelper.IsInitialized(), "store not initialised");
            uFrameKernel.EventAggregator.GetEvent<PurchasedNCRMProductEvent>().Subscribe(e => _purchased.Add(e.RMProductID));
        }

        static PackagePopupRootView PackagePopup { get { return Object.FindObjectOfType<PackagePopupRootView>(); } }

        static PackagePopupView Package(string id) { return PackagePopup.packagePopupViews.Single(v => v.rmProductID == id); }

        // JOBS 15.1, 15.5 (package popup), 15.2/15.3 (issue 11): at boot the store holds the catalogue with prices. The
        // package popup opened for a bundle shows only that package, with its price against the "origin" price. Its
        // Purchase (and a currency pack's) is answered unpaid (payment declined) by the billing service: nothing is granted
        // or recorded.
        [Fact]
        public void PackagePopupShowsOneBundleAndAnUnpaidPurchaseGrantsNothing()
        {
            foreach (var id in new[] { "currency600", "currency1050", "currency2200", "allinonepackage", "allinonepackagedc",
                "chapter1chapter2package", "chapter3package", "chapter4chapter5package", "earlybird1package", "earlybird2package" })
                Assert.NotNull(IAPHelper.GetProduct("dorvivex.thephantomoftheopera." + id));
            var popup = PackagePopup;
            var bundle = Package(Chapter12);
            var currency = EncryptedStorage.GetCurrency();
            var declined = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("OnPurchaseFailed")) declined.Add(text); };
            Application.logMessageReceived += onLog;

            Publish(new OpenPackagePopupCommand { PackageProductID = Chapter12 });
            Run(0.1f);
            Assert.True(popup.uiContainer.activeSelf);
            Assert.True(bundle.gameObject.activeSelf);
            Assert.Single(popup.packagePopupViews, v => v.gameObject.activeSelf);
            Assert.Equal(IAPHelper.GetPriceText(Chapter12), bundle._priceText.text);
            Assert.Equal(IAPHelper.GetPriceText(Chapter12 + "origin"), bundle._originPriceText.text);
            Assert.False(string.IsNullOrEmpty(bundle._priceText.text));

            Tap(bundle.purchaseButton.gameObject);
            IAPHelper.BuyProduct("dorvivex.thephantomoftheopera.currency600");
            Run(1f);
            Application.logMessageReceived -= onLog;

            Assert.Equal(2, declined.Count);
            Assert.Contains(Chapter12, declined[0]);
            Assert.All(declined, d => Assert.EndsWith("PaymentDeclined", d));
            Assert.Empty(_purchased);
            Assert.False(EncryptedStorage.IsNCRMPurchased(Chapter12));
            Assert.False(EncryptedStorage.IsNCVMPurchased("Quest_4"));
            Assert.Equal(currency, EncryptedStorage.GetCurrency());
            Assert.True(bundle.purchaseButton.interactable);
            Assert.False(bundle.purchasedImage.gameObject.activeSelf);
        }

        // JOBS 15.4: restoring purchases does nothing off Apple platforms; on iOS the store's restore runs and its success
        // is reported in a modal.
        [Fact]
        public void RestorePurchasesRunsOnlyOnApplePlatformsAndReportsTheResult()
        {
            var popups = new List<string>();
            uFrameKernel.EventAggregator.GetEvent<ShowModalPopupCommand>().Subscribe(c => popups.Add(c.Description));

            IAPHelper.RestorePurchases();
            Assert.Empty(popups);

            var platform = Application.platform;
            Application.platform = RuntimePlatform.IPhonePlayer;
            try { IAPHelper.RestorePurchases(); }
            finally { Application.platform = platform; }
            var succeeded = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_PurchaseRecovery_Succeed);
            Assert.False(string.IsNullOrEmpty(succeeded));
            Assert.Equal(new[] { succeeded }, popups);
        }

        // JOBS 15.6: the promotion banner opens with the all-in-one countdown (24 h from its first showing), a tap opens the
        // shop, and it closes once all-in-one is bought; once the window has passed the banner button hides.
        [Fact]
        public void PromotionBannerCountsDownOpensTheShopAndClosesForAllInOne()
        {
            var banner = UI.Build<PromotionUIView>("PromotionUI", "Root/ButtonBanner", "Root/PromotionTimeRemaining/Text");
            Run(0.1f);
            int shop = 0;
            uFrameKernel.EventAggregator.GetEvent<OpenIAPShopCommand>().Subscribe(_ => shop++);
            var button = UI.Find<Button>(banner, "Root/ButtonBanner");

            Publish(new OpenPromotionUICommand());
            Run(0.1f);
            Assert.True(banner.uiContainer.activeSelf);
            Assert.Matches("Remaining 2[34]:[0-5][0-9]:[0-5][0-9]$", UI.Find<TextMeshProUGUI>(banner, "Root/PromotionTimeRemaining/Text").text);
            button.onClick.Invoke();
            Assert.Equal(1, shop);
            Publish(new PurchasedNCRMProductEvent { RMProductID = "dorvivex.thephantomoftheopera.allinonepackagedc" });
            Assert.False(banner.uiContainer.activeSelf);

            EncryptedStorage.SetDateTime("Key_AllInOnePromotionStartDate", System.DateTime.Now - System.TimeSpan.FromHours(25));
            Publish(new OpenPromotionUICommand());
            Run(0.1f);
            Assert.False(button.gameObject.activeSelf);
        }

        // JOBS 15.3: a bundle granted through PurchasedProduct (the patch path) records the bundle, unlocks its chapters'
        // quests and illustration (not the next chapter's), and the open package shows "purchase completed" with its button
        // disabled.
        [Fact]
        public void GrantedBundleUnlocksItsChaptersAndMarksThePackagePurchased()
        {
            Publish(new OpenPackagePopupCommand { PackageProductID = Chapter12 });
            Run(0.1f);

            IAPHelper.PurchasedProduct(Chapter12);

            Assert.Equal(new[] { Chapter12 }, _purchased);
            Assert.True(EncryptedStorage.IsNCRMPurchased(Chapter12));
            foreach (var id in new[] { "Quest_4", "Quest_5", "Illust_1", "Quest_9", "Quest_19", "Illust_2" })
                Assert.True(EncryptedStorage.IsNCVMPurchased(id), id);
            Assert.False(EncryptedStorage.IsNCVMPurchased("Quest_23"));
            Assert.False(Package(Chapter12).purchaseButton.interactable);
            Assert.True(Package(Chapter12).purchasedImage.gameObject.activeSelf);
        }
    }
}
