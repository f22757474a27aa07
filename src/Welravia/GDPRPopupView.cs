/*
 * GDPR consent popup that opens on OpenGDPRPopupCommand and records the choice under the
 * Key_GDPRAgreement obscured preference. Agreeing stores true, closes the popup and publishes
 * GDPRPopupEndEvent, which the intro flow uses to move to the trigger warning step. Declining
 * stores false, closes the popup and shows it again half a second later, so the flow advances only
 * after agreement. The policy button opens a Korean or an English page depending on the
 * localization language.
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
    public class GDPRPopupView : GDPRPopupViewBase 
    {
        private Button _privacyPolicyButton;
        private Button _agreeButton;
        private Button _disagreeButton;

        protected override void Awake()
        {
            base.Awake();

            // Buttons are found by child name under uiContainer; if a child is renamed in the
            // prefab, Find returns null and GetComponent throws here.
            _privacyPolicyButton = uiContainer.transform.Find("ButtonPolicy").GetComponent<Button>();
            _agreeButton = uiContainer.transform.Find("ButtonAgree").GetComponent<Button>();
            _disagreeButton = uiContainer.transform.Find("ButtonDisagree").GetComponent<Button>();
            _uiDepthChangedAction = null;
        }

        // Event 는 Awake 되기 전에 호출되어 버리기 때문에 OnEnable, Start 등에서 Subscribe 해봤자 소용없음.
        // 그래서 [Setup] 선언되어 있는 함수에서 Subscribe 해야 함.
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenGDPRPopupCommand>().Subscribe(_ => { Show(); }).DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_privacyPolicyButton, OnPrivacyPolicyClicked);
            this.BindButtonToHandler(_agreeButton, OnAgreeClicked);
            this.BindButtonToHandler(_disagreeButton, OnDisagreeClicked);
        }

        private void OnPrivacyPolicyClicked()
        {
            // Only the exact code "kr" selects the Korean page; any other value, null included,
            // gets the English one.
            if (string.Equals(Localization.Language, "kr"))
            {
                Application.OpenURL("http://www.publisher.example/home/privacy-policy-kor.html");
            }
            else
            {
                Application.OpenURL("http://www.publisher.example/home/privacy-policy-eng.html");
            }
        }

        private void OnAgreeClicked()
        {
            ObscuredPrefs.SetBool("Key_GDPRAgreement", true);
            Close();
            this.Publish(new GDPRPopupEndEvent());
        }

        private void OnDisagreeClicked()
        {
            ObscuredPrefs.SetBool("Key_GDPRAgreement", false);
            Close();

            // Example: a decline at time 0 closes the popup and shows it again at 0.5 s, with no
            // end event published.
            StartCoroutine(ShowPopupAgain());
        }

        IEnumerator ShowPopupAgain()
        {
            yield return new WaitForSeconds(0.5f);
            Show();
        }
    }
}
