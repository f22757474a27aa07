/*
 * Drives the credits screen. It looks up its version label and close button under uiContainer,
 * then fills the label with the game version. It shows itself when an OpenCreditCommand event
 * arrives and closes through the bound button. On each language change it shows or hides a support
 * section. Both event subscriptions are disposed along with the view.
 */
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using UniRx;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;

namespace Welravia
{
    public class BaseCreditUIView : BaseCreditUIViewBase
    {
        const float _fadeDuration = 2f;

        TextMeshProUGUI _textVersion;
        Button _closeButton;

        protected override void Awake()
        {
            base.Awake();

            // If either path is missing, Find returns null and the GetComponent call throws.
            // Initialize dereferences _textVersion, so this lookup must have run before it.
            _textVersion = uiContainer.transform.Find("ScrollPanel/PnlCreditMenu/Info/TextVersion").GetComponent<TextMeshProUGUI>();
            _closeButton = uiContainer.transform.Find("ButtonClose").GetComponent<Button>();
        }

        protected override void Initialize()
        {
            base.Initialize();

            BaseCreditUI.PopupType = PopupType.NewScreen;

            _textVersion.text = MMTools.GetGameVersion();
            LocalizeUI();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                LocalizeUI();
            }).DisposeWith(this);

            this.OnEvent<OpenCreditCommand>().Subscribe(_ =>
            {
                Show();
            }).DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_closeButton, Close);
        }

        private void LocalizeUI()
        {
            var section = uiContainer.transform.Find("ScrollPanel/PnlCreditMenu/Member/Support")?.gameObject;

            if (section != null)
            {
                // The comparison is ordinal and case-sensitive: "kr" shows the section, while "en"
                // or "KR" hides it, and a missing section is left untouched.
                bool isKr = string.Equals(Localization.Language, "kr");
                section.SetActive(isKr);
            }
        }
    }
}
