// Part of the scene table (Scenes.cs): the popups and message layers the game opens from any scene (the shop from the
// menu bar and the currency shortage popup, the modal popup from the main menu's quest summary, the Back key, the
// rate-app sequence and the internet check, the game messages from Lua unlocks in levels). They sit on a canvas under
// IntroScene's dontDestroyObject, which the intro keeps across scenes. Each holds the children its view finds by path,
// hidden under its uiContainer until it shows; its buttons carry ButtonSoundActivator and are wired as the inspector
// wires them where the view does not bind them itself.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welravia;

namespace Host
{
    public static class PopupScreens
    {
        public const string Package = "dorvivex.thephantomoftheopera.";
        static readonly string[] Packages = { "allinonepackagedc", "allinonepackage", "chapter1chapter2package", "chapter3package", "chapter4chapter5package" };

        public static void Build(GameObject dontDestroyObject)
        {
            var canvas = Scenes.Child(dontDestroyObject, "PopupCanvas");
            canvas.AddComponent<Canvas>();
            GameMessageUI(canvas);
            Shop(canvas);
            PackagePopup(canvas);
            SNSRewardPopup(canvas);
            SystemMessageUI(canvas);
            ModalPopup(canvas);   // last: drawn above the others
        }

        /// The shop: ads and SNS buttons, the restore button, three currency packs and the five packages (in the order
        /// IAPShopUIView reads them), and the close button.
        static void Shop(GameObject canvas)
        {
            GameObject container;
            var view = Scenes.Screen<IAPShopUIView>(canvas, "IAPShopUI", out container);
            var contents = Scenes.Child(container, "Root/Contents");
            var ads = Scenes.SoundButton(contents, "PanelFreeCharge/FreeCharge/ButtonAds").gameObject;
            Scenes.Child<TextMeshProUGUI>(ads, "WaitingTime/Text");
            Scenes.Child<TextMeshProUGUI>(ads, "Reward/Text");
            Scenes.SoundButton(contents, "PanelFreeCharge/FreeCharge/ButtonSNS");
            var restore = Scenes.SoundButton(contents, "PanelPackageProducts/ButtonRestore");
            Scenes.Child<TextMeshProUGUI>(restore.gameObject, "ImageIcon/Text");
            restore.onClick.AddListener(view.OnRestorePurchaseButtonClicked);
            foreach (var currency in new[] { "currency600", "currency1050", "currency2200" })
                Scenes.Child<TextMeshProUGUI>(Scenes.SoundButton(contents, "PanelCurrencyProducts/CurrencyProducts/" + currency + "/ButtonPurchase").gameObject, "TextPrice");
            foreach (var package in Packages)
            {
                var product = Scenes.Child(contents, "PanelPackageProducts/ScrollRect/Viewport/Content/" + package);
                Scenes.SoundButton(product, "ButtonPurchase");
                Scenes.Child<Image>(product, "PurchaseCompleted");
            }
            Scenes.SoundButton(container, "ButtonClose").onClick.AddListener(view.Close);
        }

        /// The package popup: one package view per package of the shop (the discounted all-in-one one counts down its
        /// promotion), each priced against its "origin" product, its purchase button wired to the view.
        static void PackagePopup(GameObject canvas)
        {
            GameObject container;
            var view = Scenes.Screen<PackagePopupRootView>(canvas, "PackagePopupRoot", out container);
            view.packagePopupViews = new PackagePopupView[Packages.Length];
            for (int i = 0; i < Packages.Length; i++)
            {
                var go = Scenes.Child(container, Packages[i]);
                var packageContainer = Scenes.Child(go, "UIContainer");
                var package = i == 0 ? go.AddComponent<PackagePromotionPopupView>() : go.AddComponent<PackagePopupView>();
                if (i == 0)
                {
                    ((PackagePromotionPopupView)package).promotionStartDateOPKey = "Key_AllInOnePromotionStartDate";
                    Scenes.Child<TextMeshProUGUI>(packageContainer, "PromotionTimeRemaining/Text");
                }
                package.uiContainer = packageContainer;
                package.rmProductID = Package + Packages[i];
                package.comparisonRMProductID = Package + (i < 2 ? "allinonepackage" : Packages[i]) + "origin";
                package.purchaseButton = Scenes.SoundButton(packageContainer, "ButtonPurchase");
                Scenes.Child<TextMeshProUGUI>(package.purchaseButton.gameObject, "Text");
                package.purchaseButton.onClick.AddListener(package.OnPurchaseButtonClicked);
                package.purchasedImage = Scenes.Child<Image>(packageContainer, "ImagePurchased");
                package._priceText = Scenes.Child<TextMeshProUGUI>(packageContainer, "TextPrice");
                package._originPriceText = Scenes.Child<TextMeshProUGUI>(packageContainer, "TextOriginPrice");
                view.packagePopupViews[i] = package;
            }
            Scenes.SoundButton(container, "ButtonClose").onClick.AddListener(view.Close);
        }

        /// The SNS reward popup: the four reward items in SNSRewardPopupUIView's order, and the close button.
        static void SNSRewardPopup(GameObject canvas)
        {
            GameObject container;
            var view = Scenes.Screen<SNSRewardPopupUIView>(canvas, "SNSRewardPopupUI", out container);
            foreach (var item in new[] { "Facebook", "NaverCafe", "Twitter", "Instagram" })
            {
                var get = Scenes.SoundButton(container, "PanelBackground/RewardGridGroup/" + item + "/ButtonGet").gameObject;
                Scenes.Child<TextMeshProUGUI>(get, "Reward/Text");
                Scenes.Child(get, "Got");
            }
            Scenes.SoundButton(container, "ButtonClose").onClick.AddListener(view.Close);
        }

        /// The modal popup: image or text header, description, footers and up to three buttons (wired by the view).
        static void ModalPopup(GameObject canvas)
        {
            GameObject container;
            Scenes.Screen<BaseModalPopupUIView>(canvas, "BaseModalPopupUI", out container);
            var panel = Scenes.Child(container, "PnlPopupUI");
            Scenes.Child<Image>(panel, "ImgHeader");
            foreach (var text in new[] { "Header/Text", "TextDesc", "TextFooter1", "TextFooter2" }) Scenes.Child<TextMeshProUGUI>(panel, text);
            Scenes.Child(panel, "SpaceFooterStart");
            Scenes.Child(panel, "SpaceFooterEnd");
            for (int i = 1; i <= 3; i++) Scenes.Child<TextMeshProUGUI>(Scenes.SoundButton(panel, "BtnGroup/BtnButton" + i).gameObject, "Text");
        }

        static void SystemMessageUI(GameObject canvas)
        {
            GameObject container;
            Scenes.Screen<BaseSystemMessageUIView>(canvas, "BaseSystemMessageUI", out container);
            Scenes.Child<TextMeshProUGUI>(container, "PnlSystemMessage/TextMessage");
        }

        /// The game messages: two message pieces (a new message shows while the previous one fades out), each with its
        /// canvas group and text as the piece's inspector assigns them. The layer holds no buttons and stays shown.
        static void GameMessageUI(GameObject canvas)
        {
            var go = Scenes.Child(canvas, "GameMessageUI");
            var container = Scenes.Child(go, "UIContainer");
            for (int i = 1; i <= 2; i++)
            {
                var pieceGo = Scenes.Child(container, "GameMessagePiece" + i);
                var piece = pieceGo.AddComponent<GameMessagePieceView>();
                piece._MessageCanvasGroup = pieceGo.AddComponent<CanvasGroup>();
                piece._TextMessage = Scenes.Child<TextMeshProUGUI>(pieceGo, "TextMessage");
            }
            go.AddComponent<GameMessageUIView>().uiContainer = container;
        }
    }
}
