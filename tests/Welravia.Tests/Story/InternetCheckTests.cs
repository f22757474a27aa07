using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// The internet check before an online action reads the page at MMTools.InternetCheckUri: the host points it at the
    /// stand-in page it serves on this machine. The user opens the shop from the menu bar.
    public class InternetCheckTests : ScreenTest
    {
        readonly List<ShowModalPopupCommand> modals;

        public InternetCheckTests() { modals = Record<ShowModalPopupCommand>(); }

        static string Text(string key) { return ResourceManager.GetLocalizedText(key); }
        static GameObject Modal { get { return Object.FindObjectOfType<BaseModalPopupUIView>().uiContainer; } }

        /// The user taps the menu bar's Shop button; the shop's container.
        static GameObject TapShop()
        {
            ToQuestSelection();
            Tap(MenuBar + "RightButtonGroup/ButtonShop");
            Run(0.2f);
            return Object.FindObjectOfType<IAPShopUIView>().uiContainer;
        }

        // A "checking connection" modal, closed once the page answers; then the shop opens.
        [Fact]
        public void TheShopOpensAfterTheCheck()
        {
            var shop = TapShop();
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_InternetConnectionCheck), Assert.Single(modals).Description);
            Assert.False(Modal.activeSelf);
            Assert.True(shop.activeSelf);
        }

        // With the address pointing nowhere the check shows the "connection failed" popup and the shop stays
        // closed.
        [Fact]
        public void NoAnswerShowsTheFailurePopup()
        {
            MMTools.InternetCheckUri = "http://127.0.0.1:1/";
            var shop = TapShop();
            Assert.Equal(Text(GDEItemKeys.LocalizedText_Local_InternetConnectionFailed), modals.Last().Description);
            Assert.True(Modal.activeSelf);
            Assert.False(shop.activeSelf);
        }
    }
}
