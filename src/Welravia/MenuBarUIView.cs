/*
 * Drives the bottom menu bar: Awake caches its buttons, labels and "new" badges by hierarchy path,
 * Bind maps each button to a handler, and SubscribeEvent listens for bus events. Most button
 * clicks publish a command that opens another screen, while the main-menu button first asks for
 * confirmation through a popup and then starts a scene transition. Badge events only raise pending
 * flags, and the badges appear with a punch animation when Show next runs CheckAndShowNotice.
 * Visibility uses two nested UIElements: the outer one shows or hides the whole group, and the
 * inner one slides the button strip in or out, with a handle sprite swapped to match. The
 * game-status and level-end hooks reuse HideDirectly and SetRightSideButtons to reset the bar.
 */
using DG.Tweening;
using DoozyUI;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// Relies on inherited members (uiContainer, Publish, OnEvent, the parameterless Show, the base
    /// HideDirectly and the overridden event hooks) whose bodies are not part of this class.
    /// </summary>
    public class MenuBarUIView : MenuBarUIViewBase
    {
        /// <summary>
        /// Inner element that slides the button strip in and out; its isVisible state decides which
        /// handle sprite is shown.
        /// </summary>
        private UIElement _menuBarInOut;
        /// <summary>
        /// Outer element that shows or hides the whole bottom group; the toggle button checks it
        /// before touching the inner element.
        /// </summary>
        private UIElement _menuBarShowHide;
        /// <summary>
        /// Alpha and interactable on this group are always set together, so a bar hidden by
        /// HideDirectly is both invisible and unable to take input.
        /// </summary>
        private CanvasGroup _parentCanvasGruop;
        private Button _toggleBottomMenuButton;
        /// <summary>
        /// The sprite on this image switches between the Open and Close artwork to reflect the
        /// strip's state.
        /// </summary>
        private Image _menubarImage;

        private Button _charaterInfoUIButton;
        private TextMeshProUGUI _characterInfoText;
        
        private Button _storyReviewUIButton;
        private TextMeshProUGUI _storyReviewText;
        
        private Button _achievementUIButton;
        private TextMeshProUGUI _achievementText;
        
        private Button _illustGalleryUIButton;
        private TextMeshProUGUI _illustGalleryText;
        
        private Button _settingsButton;
        private TextMeshProUGUI _settingsText;
        
        private Button _toMainMenuButton;
        private TextMeshProUGUI _toMainMenuText;
        
        private Button _iapShopButton;
        private TextMeshProUGUI _iapShopText;

        /// <summary>
        /// Badges are child objects named ImageNotice under the four left-group buttons; the
        /// settings, main-menu and shop buttons have none.
        /// </summary>
        private GameObject _characterInfoUINewNotice;
        private GameObject _achievementUINewNotice;
        private GameObject _storyReviewUINewNotice;
        private GameObject _illustGalleryUINewNotice;
        /// <summary>
        /// Pending badge flags, set by bus events and consumed (reset to false) in
        /// CheckAndShowNotice or ClearUIUpdateNotification.
        /// </summary>
        private bool _shouldShowCharInfoUINotice = false;
        private bool _shouldShowAchievementUINotice = false;
        private bool _shouldShowStoryReviewUINotice = false;
        private bool _shouldShowIllustGalleryUINotice = false;

        protected override void Awake()
        {
            base.Awake();

            // Every path is relative to uiContainer; if a hierarchy name changes, Find returns
            // null and the chained GetComponent throws a NullReferenceException here in Awake.
            _menuBarShowHide = uiContainer.transform.Find("GroupBottomUI").GetComponent<UIElement>();
            _menuBarInOut = _menuBarShowHide.transform.Find("BottomMenuInOut").GetComponent<UIElement>();
            _parentCanvasGruop = _menuBarShowHide.transform.GetComponent<CanvasGroup>();

            _menubarImage = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/LeftButtonGroup").GetComponent<Image>();

            _toggleBottomMenuButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ButtonBottomMenu").GetComponent<Button>();

            _charaterInfoUIButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/LeftButtonGroup/ButtonCharacterInfo").GetComponent<Button>();
            _characterInfoText = _charaterInfoUIButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            
            _storyReviewUIButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/LeftButtonGroup/ButtonStoryReview").GetComponent<Button>();   
            _storyReviewText = _storyReviewUIButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            
            _achievementUIButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/LeftButtonGroup/ButtonAchievement").GetComponent<Button>();
            _achievementText = _achievementUIButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            
            _illustGalleryUIButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/LeftButtonGroup/ButtonIllustGallery").GetComponent<Button>();
            _illustGalleryText = _illustGalleryUIButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>(); 

            _settingsButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/RightButtonGroup/ButtonSettings").GetComponent<Button>();
            _settingsText = _settingsButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>();

            _toMainMenuButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/RightButtonGroup/ButtonMainMenu").GetComponent<Button>();
            _toMainMenuText = _toMainMenuButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>();

            _iapShopButton = uiContainer.transform.Find("GroupBottomUI/BottomMenuInOut/ImageBackground/RightButtonGroup/ButtonShop").GetComponent<Button>();
            _iapShopText = _iapShopButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>();

            // Badges are looked up under their own buttons rather than by full path, so each badge
            // is found relative to its button.
            _characterInfoUINewNotice = _charaterInfoUIButton.transform.Find("ImageNotice").gameObject;
            _achievementUINewNotice = _achievementUIButton.transform.Find("ImageNotice").gameObject;
            _storyReviewUINewNotice = _storyReviewUIButton.transform.Find("ImageNotice").gameObject;
            _illustGalleryUINewNotice = _illustGalleryUIButton.transform.Find("ImageNotice").gameObject;
        }

        public override void Bind()
        {
            base.Bind();
            
            // Each button gets exactly one handler.
            this.BindButtonToHandler(_toggleBottomMenuButton, OnMenuBarToggleButtonClicked);
            this.BindButtonToHandler(_charaterInfoUIButton, OnCharacterInfoUIButtonClicked);
            this.BindButtonToHandler(_storyReviewUIButton, OnStoryReviewUIButtonClicked);
            this.BindButtonToHandler(_achievementUIButton, OnAchievementUIButtonClicked);
            this.BindButtonToHandler(_illustGalleryUIButton, OnIllustGalleryUIButtonClicked);
            this.BindButtonToHandler(_settingsButton, OnSettingsButtonClicked);
            this.BindButtonToHandler(_toMainMenuButton, OnMainMenuButtonClicked);
            this.BindButtonToHandler(_iapShopButton, OnShopButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            //이벤트 구독.        
            this.OnEvent<ShowAchievementUINewNoticeCommand>().Subscribe(_ =>
            {
                _shouldShowAchievementUINotice = true;
            }).DisposeWith(this);

            this.OnEvent<ShowStoryReviewUINewNoticeCommand>().Subscribe(_ =>
            {
                _shouldShowStoryReviewUINotice = true;
            }).DisposeWith(this);

            this.OnEvent<ShowCharInfoNotiCommand>().Subscribe(_ =>
            {
                _shouldShowCharInfoUINotice = true;
            }).DisposeWith(this);

            // ShouldShowDirectly is passed to the outer group and ShouldOutDirectly to the inner
            // strip; ShouldOutDirectly also selects the handle sprite.
            this.OnEvent<ShowMenuBarCommand>().Subscribe(a =>
            {
                Show(a.ShouldShowDirectly, a.ShouldOutDirectly);
            }).DisposeWith(this);
            
            // DisposeWith ties each subscription to this view, so the handlers stop together with
            // it.
            this.OnEvent<HideMenuBarCommand>().Subscribe(_ =>
            {
                HideDirectly();
            }).DisposeWith(this);
            
            // Relabels all seven buttons when the language changes, so no button keeps text in the
            // previous language.
            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                LocalizeUI();
            }).DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Starts in the out-of-game layout (main-menu button hidden, shop and settings shown)
            // with the bar fully hidden and non-interactive.
            SetRightSideButtons(false);
            HideDirectly();

            LocalizeUI();
        }

        /// <summary>
        /// Each of the seven labels is filled from its own localized-text key; no other text in the
        /// bar is localized here.
        /// </summary>
        private void LocalizeUI()
        {
            //버튼 텍스트 현지화.
            _characterInfoText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_CharacterInfo);
            _storyReviewText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_StoryReview);
            _achievementText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Achievement);
            _illustGalleryText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_IllustGallery);
            _settingsText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Setting);
            _toMainMenuText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_MainMenu);
            _iapShopText.text = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Shop);            
        }        

        /// <summary>
        /// There are three cases: if the outer group is hidden, only the group is shown and the
        /// strip and sprite are left alone; otherwise the strip is toggled, with the Open sprite
        /// set when it hides and the Close sprite set when it shows.
        /// </summary>
        private void OnMenuBarToggleButtonClicked()
        {
            if (_menuBarShowHide.isVisible == false)
            {
                _menuBarShowHide.Show();
            }
            else
            {
                if (_menuBarInOut.isVisible == true)
                {
                    _menuBarInOut.Hide();
                    _menubarImage.sprite = ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Sprite_Sprite_UI_Menubar_Open);
                }
                else
                {
                    _menuBarInOut.Show();
                    _menubarImage.sprite = ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Sprite_Sprite_UI_Menubar_Close);
                }
            }
        }

        /// <summary>
        /// The shop, settings and screen-opening handlers only publish commands; the target screens
        /// are handled by whatever subscribes to them.
        /// </summary>
        private void OnShopButtonClicked()
        {   
            Publish(new OpenIAPShopCommand());
        }

        /// <summary>
        /// Only the confirm button is given a callback, so Cancel simply closes the popup without
        /// any further action in this class.
        /// </summary>
        private void OnMainMenuButtonClicked()
        {
            Debug.Log("[OnToMenuClicked]");

            Publish(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_ToMainMenu),
                Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_ToMainMenu_Desc),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Confirm),
                Button1Callback = ToMenuConfirm,
                Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.LocalizedText_Local_Cancel),
            });
        }

        /// <summary>
        /// The screen is first covered with black instantly (Duration 0), then the bar and pause UI
        /// are closed, and only then is the transition published.
        /// </summary>
        private void ToMenuConfirm()
        {
            Publish(new SetUIColorFilterCommand()
            {
                Color = Color.black,
                Duration = 0
            });

            HideDirectly();
            Publish(new ClosePauseUICommand());

            // The unload target comes from the Dialogue System Lua variable CurSceneName, so the
            // scene unloaded is whatever that variable holds at confirm time.
            var curSceneName = DialogueLua.GetVariable("CurSceneName").AsString;
            Publish(new SceneTransitionCommand
            {
                UnloadSceneName = curSceneName,
                LoadSceneName = "MainMenuScene",
                LoadingType = LoadingType.BlackScreen
            });
        }

        private void OnSettingsButtonClicked()
        {
            Publish(new OpenSettingsUICommand());
        }

        /// <summary>
        /// Opening the screen hides its badge right away; the pending flag was already cleared when
        /// the badge was shown.
        /// </summary>
        private void OnCharacterInfoUIButtonClicked()
        {
            Publish(new OpenCharacterInfoUICommand());
            _characterInfoUINewNotice.SetActive(false);
        }

        private void OnStoryReviewUIButtonClicked()
        {
            Publish(new OpenStoryReviewUICommand());
            _storyReviewUINewNotice.SetActive(false);
        }

        private void OnAchievementUIButtonClicked()
        {
            Publish(new OpenAchievementUICommand());
            _achievementUINewNotice.SetActive(false);
        }

        private void OnIllustGalleryUIButtonClicked()
        {
            // The gallery is always opened in the Level mode from this button.
            Publish(new OpenIllustGalleryUICommand()
            {
                OpenType = IllustType.Level
            });

            _illustGalleryUINewNotice.SetActive(false);
        }

        private void OnCloseButtonClicekd()
        {
            HideDirectly();
        }

        /// <summary>
        /// Example: Show(false, true) animates the outer group in, shows the strip directly and
        /// sets the Close sprite, while Show(x, false) always sets the Open sprite.
        /// </summary>
        private void Show(bool shouldShowDirectly, bool shouldOutDirectly)
        {
            // Undoes the zero alpha and disabled input left by HideDirectly, before the elements
            // are shown.
            _parentCanvasGruop.alpha = 1.0f;
            _parentCanvasGruop.interactable = true;
            _menuBarShowHide.Show(shouldShowDirectly);
            _menuBarInOut.Show(shouldOutDirectly);
            _menubarImage.sprite = shouldOutDirectly == false ? ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Sprite_Sprite_UI_Menubar_Open) : ResourceManager.GetSpriteByGDEKey(GDEItemKeys.Sprite_Sprite_UI_Menubar_Close);

            // Calls the inherited parameterless Show after both UIElements are shown.
            Show();

            // Badges are revealed only after the bar has been made visible, so the punch animation
            // runs on a shown bar.
            CheckAndShowNotice();
        }

        /// <summary>
        /// Hides both elements instantly (argument true) and zeroes the canvas group, so it works
        /// as a hard reset whatever state the bar is in.
        /// </summary>
        protected override void HideDirectly()
        {
            base.HideDirectly();
            Debug.Log("HideDirectly");
            MenuBarUI.IsActive = true;
            _parentCanvasGruop.alpha = 0.0f;
            _parentCanvasGruop.interactable = false;
            // The inner strip is hidden before the outer group.
            _menuBarInOut.Hide(true);
            _menuBarShowHide.Hide(true);
        }

        /// <summary>
        /// For each raised flag, the badge is activated and punched only if it is not already
        /// active in the hierarchy, and the flag is then cleared either way, so a badge that is
        /// already showing is not animated again.
        /// </summary>
        private void CheckAndShowNotice()
        {
            Debug.Log("[CheckAndShowNoticeForAnimEvent]");

            if (_shouldShowCharInfoUINotice == true)
            {                
                if (_characterInfoUINewNotice.activeInHierarchy == false)
                {
                    _characterInfoUINewNotice.SetActive(true);
                    // DOTween punch: scale kicks by 0.6 on x and y (z untouched) over 0.5 seconds
                    // with vibrato 6 and elasticity 1, then returns to the original scale.
                    _characterInfoUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6, 1);
                }

                _shouldShowCharInfoUINotice = false;
            }

            if (_shouldShowAchievementUINotice == true)
            {
                if (_achievementUINewNotice.activeInHierarchy == false)
                {
                    _achievementUINewNotice.SetActive(true);
                    _achievementUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6, 1);
                }

                _shouldShowAchievementUINotice = false;
            }

            if (_shouldShowStoryReviewUINotice == true)
            {
                if (_storyReviewUINewNotice.activeInHierarchy == false)
                {
                    _storyReviewUINewNotice.SetActive(true);
                    _storyReviewUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6, 1);
                }

                _shouldShowStoryReviewUINotice = false;
            }

            if (_shouldShowIllustGalleryUINotice == true)
            {
                if (_illustGalleryUINewNotice.activeInHierarchy == false)
                {
                    _illustGalleryUINewNotice.SetActive(true);
                    _illustGalleryUINewNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6, 1);
                }

                _shouldShowIllustGalleryUINotice = false;
            }
        }

        /// <summary>
        /// Clears both layers of badge state, the pending flags and the visible badge objects, so
        /// nothing reappears on the next Show.
        /// </summary>
        public void ClearUIUpdateNotification()
        {
            _shouldShowCharInfoUINotice = false;
            _shouldShowAchievementUINotice = false;
            _shouldShowStoryReviewUINotice = false;
            _shouldShowIllustGalleryUINotice = false;

            _characterInfoUINewNotice.SetActive(false);
            _achievementUINewNotice.SetActive(false);
            _storyReviewUINewNotice.SetActive(false);
            _illustGalleryUINewNotice.SetActive(false);
        }

        /// <summary>
        /// With isInGame true only the main-menu button is shown; with false, shop and settings are
        /// shown and the main-menu button is hidden.
        /// </summary>
        private void SetRightSideButtons(bool isInGame)
        {
            _toMainMenuButton.gameObject.SetActive(isInGame);
            _iapShopButton.gameObject.SetActive(isInGame == false);
            _settingsButton.gameObject.SetActive(isInGame == false);
        }

        protected override void OnResetAllDataCompletedEvent()
        {
            base.OnResetAllDataCompletedEvent();

            // After a full data reset, all badges and pending flags are dropped.
            ClearUIUpdateNotification();
        }

        protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);

            // Only the End state of a level-to-menu or level-to-ending transition switches back to
            // the out-of-game layout; other states and transition types leave the bar unchanged.
            if (data.State == LevelEndReadyEventState.End)
            {
                if (data.SceneTransitionType == SceneTransitionType.LevelToMenu ||
                    data.SceneTransitionType == SceneTransitionType.LevelToEnding)
                {
                    SetRightSideButtons(false);
                    HideDirectly();
                }
            }
        }

        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);

            // Entering normal gameplay switches to the in-game layout but still hides the bar,
            // which stays hidden until a ShowMenuBarCommand arrives.
            SetRightSideButtons(true);
            HideDirectly();
        }

        protected override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);

            // Event status hides the bar without changing which right-side buttons are active.
            HideDirectly();
        }
    }
}
