/*
 * Shows a reusable modal popup whose header, description, footer lines and up to three buttons are
 * filled from a ShowModalPopupCommand before it is displayed. Child elements are cached once in
 * Awake and rewritten on every request, so each Set step reassigns content and visibility left
 * over from the previous popup. A ShowPredefinedPopupCommand is turned into a fully built
 * ShowModalPopupCommand and republished, so it comes back through the same subscription.
 * CloseModalPopupCommand closes the popup. Every button that SetButton shows closes the popup
 * before running its own callback.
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
    public class BaseModalPopupUIView : BaseModalPopupUIViewBase
    {
        GameObject _goBackPanel;

        Image _imgHeader;

        TMPro.TextMeshProUGUI _textHeader;

        TMPro.TextMeshProUGUI _textDescription;

        TMPro.TextMeshProUGUI _textFooter1;

        TMPro.TextMeshProUGUI _textFooter2;

        Button _btnButton1;

        Button _btnButton2;

        Button _btnButton3;

        TMPro.TextMeshProUGUI _textButton1;

        TMPro.TextMeshProUGUI _textButton2;

        TMPro.TextMeshProUGUI _textButton3;

        Transform _spaceFooterStart;

        Transform _spaceFooterEnd;

        protected override void Awake()
        {
            base.Awake();

            // Everything below is located relative to PnlPopupUI by fixed paths such as
            // "Header/Text" and "BtnGroup/BtnButton1", so changing the prefab hierarchy breaks
            // these lookups.
            _goBackPanel = uiContainer.transform.Find("PnlPopupUI").gameObject;
            _imgHeader = _goBackPanel.transform.Find("ImgHeader").GetComponent<Image>();
            _textHeader = _goBackPanel.transform.Find("Header/Text").GetComponent<TMPro.TextMeshProUGUI>();

            _textDescription = _goBackPanel.transform.Find("TextDesc").GetComponent<TMPro.TextMeshProUGUI>();
            
            _textFooter1 = _goBackPanel.transform.Find("TextFooter1").GetComponent<TMPro.TextMeshProUGUI>();
            _textFooter2 = _goBackPanel.transform.Find("TextFooter2").GetComponent<TMPro.TextMeshProUGUI>();
            // The two spacer transforms bracket the footer texts, and SetFooter toggles them as a
            // pair.
            _spaceFooterStart = _goBackPanel.transform.Find("SpaceFooterStart");
            _spaceFooterEnd = _goBackPanel.transform.Find("SpaceFooterEnd");
            
            _btnButton1 = _goBackPanel.transform.Find("BtnGroup/BtnButton1").GetComponent<Button>();
            _btnButton2 = _goBackPanel.transform.Find("BtnGroup/BtnButton2").GetComponent<Button>();
            _btnButton3 = _goBackPanel.transform.Find("BtnGroup/BtnButton3").GetComponent<Button>();
            // Each label is looked up under its own button, so it is shown or hidden together with
            // that button.
            _textButton1 = _btnButton1.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            _textButton2 = _btnButton2.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            _textButton3 = _btnButton3.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
        }

        public enum PopupState
        {
            None,
            Show,
            Yes,
            No
        }

        protected override void Initialize()
        {
            base.Initialize();
            // NewScreen here contrasts with the OnScreen type the language popup sets.
            BaseModalPopupUI.PopupType = PopupType.NewScreen;

            LocalizeUI();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<ShowModalPopupCommand>().Subscribe(a => { ShowModalPopup(a); }).DisposeWith(this);
            // Predefined popups are not drawn directly; ShowPredefinedPopup republishes a
            // ShowModalPopupCommand, which arrives back at the subscription above.
            this.OnEvent<ShowPredefinedPopupCommand>().Subscribe(ShowPredefinedPopup).DisposeWith(this);
            // Lets other code dismiss the popup without holding a reference to this view.
            this.OnEvent<CloseModalPopupCommand>().Subscribe(_ => { Close(); }).DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                LocalizeUI();
            }).DisposeWith(this);
        }

        void LocalizeUI()
        {
        }

        public void ShowModalPopup(ShowModalPopupCommand command)
        {
            Debug.Log("[ShowModalPopup]");

            // All content is written before Show, so the popup never appears with the previous
            // request's text or buttons.
            SetHeader(command);
            SetDescription(command);
            SetFooter(command);
            SetButton(command);

            Show();
        }

        void SetHeader(ShowModalPopupCommand command)
        {
            // A header sprite key takes priority: when present, the image is shown and the header
            // text is hidden, even if Header is also set.
            if (!string.IsNullOrEmpty(command.HeaderImgSpriteKey))
            {
                _imgHeader.sprite = ResourceManager.GetSpriteByGDEKey(command.HeaderImgSpriteKey, ResourceManager.CacheLifeTime.None);
                _imgHeader.gameObject.SetActive(true);
                _textHeader.gameObject.SetActive(false);
            }
            else
            {
                _imgHeader.gameObject.SetActive(false);
                // On the text path the image is hidden and Header is shown as given, including an
                // empty or null value.
                _textHeader.text = command.Header;
                _textHeader.gameObject.SetActive(true);
            }
        }

        void SetDescription(ShowModalPopupCommand command)
        {
            _textDescription.text = command.Description;
            // Left, Right and Center map one-to-one to TextMeshPro options; any other
            // AlignmentType value falls back to Center.
            switch (command.AlignmentType)
            {
                case AlignmentType.Left:
                    _textDescription.alignment = TMPro.TextAlignmentOptions.Left;
                    break;
                case AlignmentType.Right:
                    _textDescription.alignment = TMPro.TextAlignmentOptions.Right;
                    break;
                case AlignmentType.Center:
                    _textDescription.alignment = TMPro.TextAlignmentOptions.Center;
                    break;
                default:
                    _textDescription.alignment = TMPro.TextAlignmentOptions.Center;
                    break;
            }

            // Margins are applied on every call, so a command that leaves them at their default
            // still replaces the previous popup's margins.
            _textDescription.margin = command.Margins;
        }

        void SetFooter(ShowModalPopupCommand command)
        {
            Debug.LogFormat("footer1 : {0}, footer2 : {1}", command.Footer1, command.Footer2);
            // The spacers appear if at least one footer has text. For example, Footer1 "A" with
            // Footer2 null shows both spacers and only TextFooter1, while two empty footers hide
            // all four objects.
            if (string.IsNullOrEmpty(command.Footer1) && string.IsNullOrEmpty(command.Footer2))
            {
                _spaceFooterStart.gameObject.SetActive(false);
                _spaceFooterEnd.gameObject.SetActive(false);
            }
            else
            {
                _spaceFooterStart.gameObject.SetActive(true);
                _spaceFooterEnd.gameObject.SetActive(true);
            }

            if (string.IsNullOrEmpty(command.Footer1))
            {
                _textFooter1.gameObject.SetActive(false);
            }
            else
            {
                // Text is assigned only on the shown path, so a hidden footer keeps its old text,
                // which is never visible.
                _textFooter1.text = command.Footer1;
                _textFooter1.gameObject.SetActive(true);
            }

            if (string.IsNullOrEmpty(command.Footer2))
            {
                _textFooter2.gameObject.SetActive(false);
            }
            else
            {
                _textFooter2.text = command.Footer2;
                _textFooter2.gameObject.SetActive(true);
            }
        }

        void SetButton(ShowModalPopupCommand command)
        {
            /* 버튼이 있을 시 Popup 종료를 위한 Listener가 추가된다. */
            if (string.IsNullOrEmpty(command.Button1Description))
            {
                // A null or empty description hides the button and leaves its listeners untouched
                // until a later popup shows it again through SetButtonCallback.
                _btnButton1.gameObject.SetActive(false);
            }
            else
            {
                _textButton1.text = command.Button1Description;
                SetButtonCallback(_btnButton1, command.Button1Callback);
            }

            if (string.IsNullOrEmpty(command.Button2Description))
            {
                _btnButton2.gameObject.SetActive(false);
            }
            else
            {
                _textButton2.text = command.Button2Description;
                SetButtonCallback(_btnButton2, command.Button2Callback);
            }

            if (string.IsNullOrEmpty(command.Button3Description))
            {
                _btnButton3.gameObject.SetActive(false);
            }
            else
            {
                _textButton3.text = command.Button3Description;
                SetButtonCallback(_btnButton3, command.Button3Callback);

                // Button3 is not clickable while ForceYes is set. This flag is written only when
                // Button3 has a description, so a hidden Button3 keeps whatever interactable value
                // the previous popup left.
                _btnButton3.interactable = !command.ForceYes;
            }
        }

        void SetButtonCallback(Button button, UnityEngine.Events.UnityAction callback)
        {
            // The same three Button objects serve every popup, so clearing first stops callbacks
            // from earlier popups from piling up and firing again.
            button.onClick.RemoveAllListeners();
            /* 버튼이 있을 시 Popup 종료 Listener가 추가된다. */
            button.onClick.AddListener(Close);
            // Close is registered before the caller's callback, and UnityEvent invokes listeners
            // in the order they were added, so the popup closes first; a null callback leaves a
            // button that only closes.
            if (callback != null)
                button.onClick.AddListener(callback);  
            // The button is activated only after its listeners are in place.
            button.gameObject.SetActive(true);
        }

        void ShowPredefinedPopup(ShowPredefinedPopupCommand command)
        {
            // Each known type maps to fixed localized texts; a type that matches no branch
            // publishes nothing, and no popup appears.
            if (command.PredefinedPopupType == PredefinedPopupType.ShortageOfCurrency)
            {
                // Shortage popup: button 1 closes and then publishes OpenIAPShopCommand, while
                // button 2 only closes.
                this.Publish(new ShowModalPopupCommand
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_ShortageOfCurrency),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_ShortageOfCurrency_Desc),
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Move),
                    Button1Callback = () =>
                    {
                        this.Publish(new OpenIAPShopCommand());
                    },
                    Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }
            else if (command.PredefinedPopupType == PredefinedPopupType.Notification)
            {
                // Notification and Warning differ only in their header; both pass the caller's
                // Description through and offer a single close button.
                this.Publish(new ShowModalPopupCommand
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                    Description = command.Description,
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }
            else if (command.PredefinedPopupType == PredefinedPopupType.Warning)
            {
                this.Publish(new ShowModalPopupCommand
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Warning),
                    Description = command.Description,
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }
            else if (command.PredefinedPopupType == PredefinedPopupType.QuitGame)
            {
                // Quit popup: button 1 closes the popup and then calls Application.Quit, while
                // button 2 only closes.
                this.Publish(new ShowModalPopupCommand
                {
                    Header = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Notification),
                    Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_QuitGame_Desc),
                    Button1Callback = Application.Quit,
                    Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_GameOver),
                    Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Close)
                });
            }
        }
    }
}
