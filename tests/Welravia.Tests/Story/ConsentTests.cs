using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Host;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class ConsentTests : GameTest
    {
        readonly SystemLanguage _deviceLanguage = Application.systemLanguage;

        // Boots as GameTest does, on a device set to English (the GDPR popup is asked for in English only).
        public ConsentTests() : base(false)
        {
            Application.systemLanguage = SystemLanguage.English;
            Boot.Start(DataDir);
            Assert.True(Boot.RunUntil(() => uFrame.Kernel.uFrameKernel.IsKernelLoaded, 5f), "kernel did not load");
        }

        public override void Dispose()
        {
            Application.systemLanguage = _deviceLanguage;
            base.Dispose();
        }

        static bool IsOpen<T>() where T : BaseUIView
        {
            var view = Object.FindObjectOfType<T>();
            return view != null && view.uiContainer.activeInHierarchy;
        }

        static void Tap<T>(string button) where T : BaseUIView
        {
            Object.FindObjectOfType<T>().uiContainer.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        }

        // On first launch the privacy popup opens; Policy opens the policy page; Disagree stores false and
        // shows it again after 0.5 s; Agree stores the agreement and (in English) leads to GDPR, whose Agree leads to the
        // trigger warning, whose Confirm leads to the guide, whose OK takes the intro to the main menu.
        [Fact]
        public void ConsentChainStoresEachAgreementAndEndsInTheMainMenu()
        {
            Assert.True(RunUntil(() => IsOpen<PrivacyPolicyPopupView>()), "privacy popup not shown");
            Assert.Equal("en", Localization.Language);
            Tap<PrivacyPolicyPopupView>("ButtonPrivacyPolicy");
            Assert.Contains(Application.OpenedURLs, u => u.EndsWith("privacy-policy-eng.html"));

            Tap<PrivacyPolicyPopupView>("ButtonDisagree");
            Run(0.1f);
            Assert.False(IsOpen<PrivacyPolicyPopupView>());
            Assert.False(ObscuredPrefs.GetBool("Key_PolicyAgreement", true));
            Assert.True(RunUntil(() => IsOpen<PrivacyPolicyPopupView>(), 1f), "privacy popup not shown again");

            Tap<PrivacyPolicyPopupView>("ButtonAgree");
            Assert.True(ObscuredPrefs.GetBool("Key_PolicyAgreement", false));
            Assert.True(RunUntil(() => IsOpen<GDPRPopupView>(), 2f), "GDPR popup not shown");
            Tap<GDPRPopupView>("ButtonAgree");
            Assert.True(ObscuredPrefs.GetBool("Key_GDPRAgreement", false));
            Assert.True(RunUntil(() => IsOpen<TriggerWarningPopupView>(), 2f), "trigger warning not shown");
            Tap<TriggerWarningPopupView>("ButtonConfirm");
            Assert.True(ObscuredPrefs.GetBool("Key_TriggerWarningAgreement", false));
            Assert.True(RunUntil(() => IsOpen<WelraViaGuidePopupView>(), 2f), "guide not shown");
            Tap<WelraViaGuidePopupView>("Button");
            Assert.True(RunUntil(Boot.IsMainMenuReached, 10f), "main menu not reached");
        }
    }
}
