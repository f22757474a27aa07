/*
 * Privacy policy and terms popup opened by OpenPolicyPopupCommand; the intro flow checks it first.
 * Agreeing stores true under Key_PolicyAgreement, closes the popup and publishes
 * PolicyPopupEndEvent. Declining stores false, closes the popup and shows it again after half a
 * second, so only agreement moves the flow on. Two link buttons open the privacy policy or terms
 * of service page, choosing the Korean page for the kr language and the English one otherwise.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using System.Collections;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class PrivacyPolicyPopupView : PrivacyPolicyPopupViewBase
    {
        private Button _policyButton;
        private Button _termsofserviceButton;
        private Button _agreeButton;
        private Button _disagreeButton;

        protected override void Awake()
        {
            base.Awake();

            // Children are found by name under uiContainer; a renamed or missing child makes Find
            // return null and this line throw.
            _policyButton = uiContainer.transform.Find("ButtonPrivacyPolicy").GetComponent<Button>();
            _termsofserviceButton = uiContainer.transform.Find("ButtonTermsOfService").GetComponent<Button>();

            _agreeButton = uiContainer.transform.Find("ButtonAgree").GetComponent<Button>();
            _disagreeButton = uiContainer.transform.Find("ButtonDisagree").GetComponent<Button>();
            _uiDepthChangedAction = null;
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_policyButton, OnPrivacyPolicyClicked);
            this.BindButtonToHandler(_termsofserviceButton, OnTermsofServiceClicked);

            this.BindButtonToHandler(_agreeButton, OnAgreeClicked);
            this.BindButtonToHandler(_disagreeButton, OnDisagreeClicked);
        }

        // Event 는 Awake 되기 전에 호출되어 버리기 때문에 OnEnable, Start 등에서 Subscribe 해봤자 소용없음.
        // 그래서 [Setup] 선언되어 있는 함수에서 Subscribe 해야 함.
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenPolicyPopupCommand>().Subscribe(_ => { Show(); }).DisposeWith(this);
        }

        private void OnAgreeClicked()
        {
            // IntroSceneRootView reads this key at startup and skips this popup on later launches
            // once it is true.
            ObscuredPrefs.SetBool("Key_PolicyAgreement", true);
            Close();
            this.Publish(new PolicyPopupEndEvent());
        }

        private void OnDisagreeClicked()
        {
            ObscuredPrefs.SetBool("Key_PolicyAgreement", false);
            Close();

            // Example: a decline at time 0 closes the popup and shows it again at 0.5 s, and
            // PolicyPopupEndEvent is not published.
            StartCoroutine(ShowPopupAgain());
        }

        IEnumerator ShowPopupAgain()
        {
            yield return new WaitForSeconds(0.5f);
            Show();
        }

        private void OnPrivacyPolicyClicked()
        {
            // Only the exact language code "kr" selects the Korean page; any other value, null
            // included, falls through to English.
            if (string.Equals(Localization.Language, "kr"))
            {
                Application.OpenURL("http://www.publisher.example/home/privacy-policy-kor.html");
            }
            else
            {
                Application.OpenURL("http://www.publisher.example/home/privacy-policy-eng.html");
            }
        }

        private void OnTermsofServiceClicked()
        {
            // Same rule as the policy link: "kr" gets the Korean terms page and everything else
            // gets the English one.
            if (string.Equals(Localization.Language, "kr"))
            {
                Application.OpenURL("http://www.publisher.example/home/terms-of-service-kor.html");
            }
            else
            {
                Application.OpenURL("http://www.publisher.example/home/terms-of-service-eng.html");
            }
        }
    }
}
