/*
 * Drives a language-selection popup. When it wakes, it finds its title, five language toggles and
 * close button under the UI container, then wires each toggle to a per-language handler. On each
 * activation it checks the toggle that matches the Dialogue System's current language code.
 * Picking a different language writes the new code to the Dialogue System localization and to the
 * non-deletable user-info record, then publishes LanguageChangedEvent, which this view also
 * handles by refreshing its title. The popup opens in response to OpenLanguageUICommand.
 */
namespace Welravia
{
    using System;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Bindings;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;
    using UnityEngine.Events;
    using uFrame.MVVM.Views;
    public class BaseLanguageUIView : BaseLanguageUIViewBase
    {
        TMPro.TextMeshProUGUI _textTitle;

        TMPro.TextMeshProUGUI _textCloseButton;

        Toggle _toggleKorean;

        Toggle _toggleEnglish;

        Toggle _toggleJapanese;

        Toggle _toggleGerman;

        Toggle _toggleFrench;

        Button _btnClose;

        protected override void Awake()
        {
            base.Awake();
            // All lookups use fixed child names, so renaming or moving PnlBackground,
            // ToggleGroupLanguage or any child in the prefab makes Find return null, and the
            // GetComponent call that follows throws.
            Transform backTrs = uiContainer.transform.Find("PnlBackground");
            Transform toggleGroupTrs = backTrs.Find("ToggleGroupLanguage");
            _textTitle = backTrs.transform.Find("TextTitle").GetComponent<TMPro.TextMeshProUGUI>();
            _toggleKorean = toggleGroupTrs.Find("ToggleKorean").GetComponent<Toggle>();
            _toggleEnglish = toggleGroupTrs.Find("ToggleEnglish").GetComponent<Toggle>();
            _toggleJapanese = toggleGroupTrs.Find("ToggleJapanese").GetComponent<Toggle>();
            _toggleGerman = toggleGroupTrs.Find("ToggleGerman").GetComponent<Toggle>();
            _toggleFrench = toggleGroupTrs.Find("ToggleFrench").GetComponent<Toggle>();
            _btnClose = backTrs.Find("BtnClose").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();
            // The five handlers are identical apart from the language code they compare and
            // assign.
            this.BindToggleToHandler(_toggleKorean, OnKoreanToggleSelected);
            this.BindToggleToHandler(_toggleEnglish, OnEnglishToggleSelected);
            this.BindToggleToHandler(_toggleJapanese, OnJapaneseToggleSelected);
            this.BindToggleToHandler(_toggleGerman, OnGermanToggleSelected);
            this.BindToggleToHandler(_toggleFrench, OnFrenchToggleSelected);

            this.BindButtonToHandler(_btnClose, Close);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Sets the popup type before the first localization pass; the modal popup view uses
            // NewScreen instead.
            BaseLanguageUI.PopupType = PopupType.OnScreen;

            // Localizing once at startup makes the title correct before any LanguageChangedEvent
            // arrives.
            LocalizeUI();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            // DisposeWith ties each subscription to this view's lifetime, so it ends when the view
            // is disposed.
            this.OnEvent<OpenLanguageUICommand>().Subscribe(_ =>
            {
                Show();
            }).DisposeWith(this);

            // The toggle handlers below raise this event, as can any other publisher, so the title
            // is refreshed after every language switch.
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                LocalizeUI();
            }).DisposeWith(this);
        }

        void LocalizeUI()
        {
            // Only the title is localized here; toggle labels and the close button text are left
            // as they are.
            _textTitle.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_LanguageSetting);
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Syncing on every activation, not just once, keeps the toggles in step with a
            // language changed elsewhere while the popup was hidden.
            SetCurrentToggle();
        }

        void SetCurrentToggle()
        {
            // Codes are the same two-letter values the handlers assign; any other value, including
            // null, matches no case and leaves every toggle unchanged, while "de", for example,
            // turns on only _toggleGerman.
            string language = PixelCrushers.DialogueSystem.Localization.Language;
            switch (language)
            {
                case "kr":
                    _toggleKorean.isOn = true;
                    break;
                case "en":
                    _toggleEnglish.isOn = true;
                    break;
                case "jp":
                    _toggleJapanese.isOn = true;
                    break;
                case "de":
                    _toggleGerman.isOn = true;
                    break;
                case "fr":
                    _toggleFrench.isOn = true;
                    break;
            }
        }

        void OnKoreanToggleSelected(bool active)
        {
            // The active flag is only logged; the rest of the handler runs the same whether the
            // toggle was turned on or off.
            Debug.Log("[OnKoreanToggleSelected] " + active);

            // Returning when the code already matches means a repeat selection rewrites nothing
            // and publishes no event, for instance if SetCurrentToggle re-checks the toggle for
            // the current language.
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "kr")) return;

            // The Dialogue System value is set first and then read back for both the user-info
            // record and the event, so all three carry the same code.
            PixelCrushers.DialogueSystem.Localization.Language = "kr";
            // The record is built from the fixed non-deletable user-info key, and only its
            // Language field is assigned.
            GameDataEditor.GDEUserInfo_NonDeletableData userInfo = new GameDataEditor.GDEUserInfo_NonDeletableData(GameDataEditor.GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
            userInfo.Language = PixelCrushers.DialogueSystem.Localization.Language;

            // Published last, after both stores hold the new code, so subscribers that read the
            // language see the new value.
            this.Publish(new LanguageChangedEvent { Language = PixelCrushers.DialogueSystem.Localization.Language });
        }

        void OnEnglishToggleSelected(bool active)
        {
            Debug.Log("[OnEnglishToggleSelected] " + active);

            // Same steps as the Korean handler, with the code "en".
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "en")) return;

            PixelCrushers.DialogueSystem.Localization.Language = "en";
            GameDataEditor.GDEUserInfo_NonDeletableData userInfo = new GameDataEditor.GDEUserInfo_NonDeletableData(GameDataEditor.GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
            userInfo.Language = PixelCrushers.DialogueSystem.Localization.Language;

            this.Publish(new LanguageChangedEvent { Language = PixelCrushers.DialogueSystem.Localization.Language });
        }

        void OnJapaneseToggleSelected(bool active)
        {
            Debug.Log("[OnJapaneseToggleSelected] " + active);

            // "jp" must stay identical to the case in SetCurrentToggle, or reopening the popup
            // would not check this toggle.
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "jp")) return;

            PixelCrushers.DialogueSystem.Localization.Language = "jp";
            GameDataEditor.GDEUserInfo_NonDeletableData userInfo = new GameDataEditor.GDEUserInfo_NonDeletableData(GameDataEditor.GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
            userInfo.Language = PixelCrushers.DialogueSystem.Localization.Language;

            this.Publish(new LanguageChangedEvent { Language = PixelCrushers.DialogueSystem.Localization.Language });
        }

        void OnGermanToggleSelected(bool active)
        {
            Debug.Log("[OnGermanToggleSelected] " + active);

            // Same steps as the Korean handler, with the code "de".
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "de")) return;

            PixelCrushers.DialogueSystem.Localization.Language = "de";
            GameDataEditor.GDEUserInfo_NonDeletableData userInfo = new GameDataEditor.GDEUserInfo_NonDeletableData(GameDataEditor.GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
            userInfo.Language = PixelCrushers.DialogueSystem.Localization.Language;

            this.Publish(new LanguageChangedEvent { Language = PixelCrushers.DialogueSystem.Localization.Language });
        }

        void OnFrenchToggleSelected(bool active)
        {
            Debug.Log("[OnFrenchToggleSelected] " + active);

            // Same steps as the Korean handler, with the code "fr".
            if (string.Equals(PixelCrushers.DialogueSystem.Localization.Language, "fr")) return;

            PixelCrushers.DialogueSystem.Localization.Language = "fr";
            GameDataEditor.GDEUserInfo_NonDeletableData userInfo = new GameDataEditor.GDEUserInfo_NonDeletableData(GameDataEditor.GDEItemKeys.UserInfo_NonDeletable_UserInfoNonDeletable);
            userInfo.Language = PixelCrushers.DialogueSystem.Localization.Language;

            this.Publish(new LanguageChangedEvent { Language = PixelCrushers.DialogueSystem.Localization.Language });
        }
    }
}
