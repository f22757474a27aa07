/*
 * Runs the in-level HUD: a hint button, and a pause button with a notice badge. The HUD is shown
 * or hidden as game status, level-end and quest events arrive on the event bus. Button clicks only
 * publish commands, which are handled by whichever views subscribe to them, such as the pause menu
 * or the hint popup. The badge depends on two values that change together: the notice object's
 * active state and _shouldShowPauseNotice, which lets the next return to Normal status play a
 * punch animation once. The hint button's visibility is recalculated after data load and at each
 * quest end.
 */
using System;
using DG.Tweening;
using TMPro;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// GameHUD (OnTop of particles, etc)
    /// </summary>
    public class GameHUDUIView : GameHUDUIViewBase
    {
        /// <summary>
        /// Injected by name; OnApplicationPause null-checks it before reading GameStatus.
        /// </summary>
        [Inject("GameManager")] public GameManagerViewModel gameManager;
        
        private Transform _gameHUD;

        private Button _pauseButton;
        private GameObject _pauseNotice;
        /// <summary>
        /// Set whenever a notice is requested. Cleared once CheckAndShowNoticeForAnimEvent consumes
        /// it or the pause menu opens, so the punch animation plays at most once per request.
        /// </summary>
        private bool _shouldShowPauseNotice;
        private Button _hintUIButton;
        private TextMeshProUGUI _pauseButtonText;

        public GameHUDUIView()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            // All lookups use fixed child paths. If any of these objects is renamed in the prefab,
            // Find returns null and the following GetComponent or transform call throws.
            _gameHUD = uiContainer.transform.Find("GameHUD");
            _hintUIButton = _gameHUD.Find("GroupTopUI/ButtonHint").GetComponent<Button>();
            _pauseButton = _gameHUD.Find("GroupTopUI/ButtonPause").GetComponent<Button>();
            _pauseNotice = _pauseButton.transform.Find("ImageNotice").gameObject;
            _pauseButtonText = _pauseButton.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
        }

        public override void Bind()
        {
            base.Bind();

            // Create a local binding for the '_pauseButton' with a method reference in order to call the appropriate methods on the controller
            this
                .BindButtonToHandler(_hintUIButton, OnHintUIButtonClicked);
            
            this
                .BindButtonToHandler(_pauseButton, OnPauseUIButtonClicked);
        }
        
        /// <summary>
        /// subscribe event here!
        /// event에 대해 반응하는 애들은 모두 여기서. (우측 코멘트 View와는 다름)
        /// </summary>
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            OnEvent<SetHintButtonInteractableCommand>()
                .Subscribe(a => _hintUIButton.interactable = a.Active)
                .DisposeWith(this);

            OnEvent<LanguageChangedEvent>()
                .Subscribe(_ =>
                {
                    LocalizeUI();
                })
                .DisposeWith(this);
            
            // Skip(TimeSpan) drops every notification that arrives within one second of
            // subscribing, so character-info notices raised right at startup do not light the
            // badge.
            OnEvent<ShowCharInfoNotiCommand>()
                .Skip(new TimeSpan(0,0,1))
                .Subscribe(_ =>
                {
                    ShowPauseNotice();
                })
                .DisposeWith(this);

            // Achievement and story-review notices use the same badge without the startup delay.
            OnEvent<ShowAchievementUINewNoticeCommand>()
                .Subscribe(_ =>
                {
                    ShowPauseNotice();
                })
                .DisposeWith(this);
            
            
            OnEvent<ShowStoryReviewUINewNoticeCommand>()
                .Subscribe(_ =>
                {
                    ShowPauseNotice();
                })
                .DisposeWith(this);
        }

        protected override void Initialize()
        {
            base.Initialize();

            LocalizeUI();
            // Runs after LocalizeUI so a fresh HUD starts with no badge; _shouldShowPauseNotice
            // keeps its default of false.
            _pauseNotice.SetActive(false);
        }

        private void LocalizeUI()
        {
            _pauseButtonText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.LocalizedText_Local_Pause);
        }

        public Button GetPauseButton()
        {
            return _pauseButton;
        }

        private void OnPauseUIButtonClicked()
        {
            Debug.Log("[OnPauseClicked]");
            Publish(new OpenPauseUICommand());
            
            // Opening the menu counts as seeing the notice, so both the badge and the pending
            // animation flag are cleared. These are the same two writes as
            // ClearUIUpdateNotification.
            _pauseNotice.SetActive(false);
            _shouldShowPauseNotice = false;
        }

        private void OnHintUIButtonClicked()
        {
            Debug.Log("[OnHintUIButtonClicked]");
            
            Publish(new ShowHintPopupUICommand());
        }
        
        /// <summary>
        /// The hint button is deactivated, not just made non-interactable, until entry 2 of
        /// "Quest_1" has been completed at least once.
        /// </summary>
        private void SetupButtons()
        {
            // 글내용 Hint_Desc가 turtorial 멘트 위에 겹쳐지는 문제발생
            // hint 버튼 파괴
            _hintUIButton.gameObject.SetActive(EventTools.IsEventEntryCompletedAtLeastOnce("Quest_1", 2));
        }
        

        /// <summary>
        /// Public way to clear the badge and its pending animation; it also runs after all data is
        /// reset.
        /// </summary>
        public void ClearUIUpdateNotification()
        {
            _pauseNotice.SetActive(false);
            _shouldShowPauseNotice = false;
        }
        
        private void ShowPauseNotice()
        {
            _pauseNotice.SetActive(true);
            
            _shouldShowPauseNotice = true;
        }

        /// <summary>
        /// 애니메이션 이벤트에서 호출됨. 스케일로 애니메이션 하는 키값은 모두 0이 되어서 show animation이 끝나자마자 켜주는 게 간단.
        /// 
        /// ShowPauseNotice에서 처리하기가 그렇지 않아도, 애님이 호출 후, 첫 프레임에서 애니메이션이 작동하지 않음.
        /// </summary>
        private void CheckAndShowNoticeForAnimEvent()
        {
            Debug.Log("[CheckAndShowNoticeForAnimEvent]");
            // Trace: a notice event activates the badge and sets the flag. On the next Normal
            // status, if the badge is not active in the hierarchy (for example while a parent is
            // still off), it is activated and its scale punched by 0.6 on x and y over 0.5 s with
            // 6 vibrations. The flag is cleared in either case.
            if (_shouldShowPauseNotice)
            {
                if (!_pauseNotice.activeInHierarchy)
                {
                    _pauseNotice.SetActive(true);
                    _pauseNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6, 1f);
                }
                _shouldShowPauseNotice = false;
            }
        }
        
        private void ShowDirectly()
        {
            if (BaseUI.IsActive == false)
            {
                BaseUI.IsActive = true;
            }

            if (_animator != null)
            {
                // Pending triggers, including ShowDirectly through the override below, are cleared
                // before the new one is set, so a stale trigger cannot fire after it.
                ResetAniamtorTrigger();
                _animator.SetTrigger("ShowDirectly");
            }
        }

        /// <summary>
        /// Adds ShowDirectly to the base reset. An Animator trigger stays set until consumed, so an
        /// unconsumed ShowDirectly could otherwise fire on a later transition.
        /// </summary>
        protected override void ResetAniamtorTrigger()
        {
            base.ResetAniamtorTrigger();
            _animator.ResetTrigger("ShowDirectly");
        }
        
        protected override void OnResetAllDataCompletedEvent()
        {
            base.OnResetAllDataCompletedEvent();
            
            ClearUIUpdateNotification();
        }

        protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);
            
            Debug.Log("OnLevelEndReadyEvent");
            
            // Only the Start phase reacts. LevelToLevel hides with HideDirectly, LevelToMenu and
            // LevelToEnding use Close, and any other transition type leaves the HUD as it is.
            if (data.State == LevelEndReadyEventState.Start)
            { 
                if (data.SceneTransitionType == SceneTransitionType.LevelToLevel)
                {
                    HideDirectly();
                }
                else if (data.SceneTransitionType == SceneTransitionType.LevelToMenu || data.SceneTransitionType == SceneTransitionType.LevelToEnding)
                {
                    Close();
                }
            }
        }

        protected override void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusPopupChanged(data);
            
            // Both popup status and event status hide the HUD with HideDirectly; only Normal
            // status brings it back.
            HideDirectly();
        }

        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);
            
            Debug.Log("Normal");
            
            // The notice check runs before ShowDirectly activates BaseUI, so a pending badge is
            // handled in the same call that re-shows the HUD.
            CheckAndShowNoticeForAnimEvent();
            
            ShowDirectly();
        }

        protected override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);
            
            HideDirectly();
        }

        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            // Unlike the other overrides here, this one does not call the base handler; it only
            // re-evaluates the hint button's visibility.
            SetupButtons();
            return;
        }

        protected override void OnLoadAllDataCompletedEvent()
        {
            base.OnLoadAllDataCompletedEvent();
            
            SetupButtons();
        }
        
        /// <summary>
        /// Unity calls this with true when the application goes to the background. The pause menu
        /// is opened only in non-debug builds and only while the game is in Normal status.
        /// </summary>
        private void OnApplicationPause(bool background)
        {
            Debug.Log("OnApplicationPause : " + background);

            if (background && gameManager != null)
            {
                // only works Normal
                if (gameManager.GameStatus == GameStatus.Normal)
                {
                    if (!Debug.isDebugBuild)
                    {
                        Publish(new OpenPauseUICommand());
                    }
                }
            }
        }
    }
}
