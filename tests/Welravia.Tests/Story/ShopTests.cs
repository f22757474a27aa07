using System.Collections.Generic;
using System.Linq;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class ShopTests : ScreenTest
    {
        const string Chapter12 = "dorvivex.thephantomoftheopera.chapter1chapter2package";
        const string AllInOneDC = "dorvivex.thephantomoftheopera.allinonepackagedc";
        const string Contents = "Root/Contents/";
        const string Packages = Contents + "PanelPackageProducts/ScrollRect/Viewport/Content/";

        readonly List<string> _purchased = new List<string>();

        public ShopTests()
        {
            uFrameKernel.EventAggregator.GetEvent<PurchasedNCRMProductEvent>().Subscribe(e => _purchased.Add(e.RMProductID));
        }

        static IAPShopUIView Shop { get { return Object.FindObjectOfType<IAPShopUIView>(); } }
        static PackagePopupRootView PackagePopup { get { return Object.FindObjectOfType<PackagePopupRootView>(); } }
        static PackagePopupView Package(string id) { return PackagePopup.packagePopupViews.Single(v => v.rmProductID == id); }

        /// From the quest selection, the user taps the menu bar's shop button; the shop shows once the internet check
        /// (its modal) has passed.
        internal static IAPShopUIView OpenShop()
        {
            ToQuestSelection();
            Tap(MenuBar + "RightButtonGroup/ButtonShop");
            Assert.True(RunUntil(() => Shop.uiContainer.activeSelf, 2f), "shop did not open");
            Assert.False(Object.FindObjectOfType<BaseModalPopupUIView>().uiContainer.activeSelf);
            return Shop;
        }

        // The menu bar's shop opens after the internet check's modal has
        // closed, with the currency packs' store prices and the ad reward; a package's tap opens the package popup with
        // only that package, priced against its "origin" price. Its Purchase (and a currency pack's) is answered unpaid
        // (payment declined) by the billing service: nothing is granted or recorded. Close closes the popup, then the shop.
        [Fact]
        public void ShopOpensAfterTheInternetCheckAndAnUnpaidPurchaseGrantsNothing()
        {
            var checks = Record<ShowModalPopupCommand>();
            var shop = OpenShop();
            Assert.Equal(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_InternetConnectionCheck), Assert.Single(checks).Description);
            var price600 = Find<TextMeshProUGUI>(shop, Contents + "PanelCurrencyProducts/CurrencyProducts/currency600/ButtonPurchase/TextPrice").text;
            Assert.Equal(IAPHelper.GetPriceText("dorvivex.thephantomoftheopera.currency600"), price600);
            Assert.False(string.IsNullOrEmpty(price600));
            var ads = new GameDataEditor.GDEProductReward_RepeatableData(GameDataEditor.GDEItemKeys.ProductReward_Repeatable_RepeatableRewardProduct_Ads).rewardVirtualMoney;
            Assert.Equal("+ " + ads, Find<TextMeshProUGUI>(shop, Contents + "PanelFreeCharge/FreeCharge/ButtonAds/Reward/Text").text);
            var currency = EncryptedStorage.GetCurrency();
            var declined = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("OnPurchaseFailed")) declined.Add(text); };
            Application.logMessageReceived += onLog;

            Tap(shop, Packages + "chapter1chapter2package/ButtonPurchase");
            Run(0.1f);
            var bundle = Package(Chapter12);
            Assert.True(PackagePopup.uiContainer.activeSelf);
            Assert.Single(PackagePopup.packagePopupViews, v => v.gameObject.activeSelf);
            Assert.True(bundle.gameObject.activeSelf);
            Assert.Equal(IAPHelper.GetPriceText(Chapter12), bundle._priceText.text);
            Assert.Equal(IAPHelper.GetPriceText(Chapter12 + "origin"), bundle._originPriceText.text);
            Tap(bundle.purchaseButton.gameObject);
            Tap(PackagePopup.uiContainer.transform.Find("ButtonClose").gameObject);
            Assert.False(PackagePopup.uiContainer.activeSelf);
            Tap(shop, Contents + "PanelCurrencyProducts/CurrencyProducts/currency600/ButtonPurchase");
            Run(1f);
            Application.logMessageReceived -= onLog;

            Assert.Equal(2, declined.Count);
            Assert.Contains(Chapter12, declined[0]);
            Assert.All(declined, d => Assert.EndsWith("PaymentDeclined", d));
            Assert.Empty(_purchased);
            Assert.False(EncryptedStorage.IsNCRMPurchased(Chapter12));
            Assert.Equal(currency, EncryptedStorage.GetCurrency());
            Assert.True(bundle.purchaseButton.interactable);
            Assert.False(bundle.purchasedImage.gameObject.activeSelf);
            Tap(shop, "ButtonClose");
            Assert.False(shop.uiContainer.activeSelf);
        }

        // Restoring purchases does nothing off Apple platforms; on iOS the store's restore runs and its success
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

        // The quest selection opens the promotion banner with the all-in-one countdown (24 h from its first
        // showing); a tap on the banner opens the shop, whose discounted all-in-one package opens with the same countdown;
        // once it is bought the banner closes and the package's countdown stops; once the window has passed the banner
        // button hides.
        [Fact]
        public void PromotionBannerCountsDownOpensTheShopAndClosesForAllInOne()
        {
            ToQuestSelection();
            var banner = Object.FindObjectOfType<PromotionUIView>();
            Assert.True(RunUntil(() => banner.uiContainer.activeSelf, 1f), "no promotion banner");
            Assert.Matches("Remaining 2[34]:[0-5][0-9]:[0-5][0-9]$", Find<TextMeshProUGUI>(banner, "Root/PromotionTimeRemaining/Text").text);

            Tap(banner, "Root/ButtonBanner");
            Assert.True(RunUntil(() => Shop.uiContainer.activeSelf, 2f), "shop did not open");
            Tap(Shop, Packages + "allinonepackagedc/ButtonPurchase");
            Run(0.1f);
            var discounted = Package(AllInOneDC);
            var remaining = discounted.uiContainer.transform.Find("PromotionTimeRemaining");
            Assert.Matches("Remaining 2[34]:[0-5][0-9]:[0-5][0-9]$", remaining.Find("Text").GetComponent<TextMeshProUGUI>().text);
            Assert.True(discounted.purchaseButton.interactable);
            Publish(new PurchasedNCRMProductEvent { RMProductID = AllInOneDC });
            Assert.False(banner.uiContainer.activeSelf);
            Assert.False(remaining.gameObject.activeSelf);
            Assert.False(discounted.purchaseButton.interactable);

            EncryptedStorage.SetDateTime("Key_AllInOnePromotionStartDate", System.DateTime.Now - System.TimeSpan.FromHours(25));
            Publish(new OpenPromotionUICommand());
            Run(0.1f);
            Assert.False(Find<Transform>(banner, "Root/ButtonBanner").gameObject.activeSelf);
        }

        // A bundle granted through PurchasedProduct (the patch path) records the bundle, unlocks its chapters'
        // quests and illustration (not the next chapter's), and the shop and its open package popup show it purchased.
        [Fact]
        public void GrantedBundleUnlocksItsChaptersAndMarksThePackagePurchased()
        {
            var shop = OpenShop();
            Tap(shop, Packages + "chapter1chapter2package/ButtonPurchase");
            Run(0.1f);

            IAPHelper.PurchasedProduct(Chapter12);

            Assert.Equal(new[] { Chapter12 }, _purchased);
            Assert.True(EncryptedStorage.IsNCRMPurchased(Chapter12));
            foreach (var id in new[] { "Quest_4", "Quest_5", "Illust_1", "Quest_9", "Quest_19", "Illust_2" })
                Assert.True(EncryptedStorage.IsNCVMPurchased(id), id);
            Assert.False(EncryptedStorage.IsNCVMPurchased("Quest_23"));
            Assert.False(Package(Chapter12).purchaseButton.interactable);
            Assert.True(Package(Chapter12).purchasedImage.gameObject.activeSelf);
            Assert.True(Find<Transform>(shop, Packages + "chapter1chapter2package/PurchaseCompleted").gameObject.activeSelf);
            Assert.False(Find<Button>(shop, Packages + "chapter1chapter2package/ButtonPurchase").interactable);
        }
    }
}
