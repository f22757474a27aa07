/*
 * Gives every popup view a common lifecycle on top of the generated binding. Awake caches the
 * Animator, KernelLoaded runs Initialize, Bind runs SubscribeEvent, and AfterBind opens the gate
 * that lets IsActive changes take effect. Show sets IsActive and fires the Show trigger, and each
 * IsActive change then calls OnActive or OnInactive and toggles uiContainer. Game-wide events are
 * subscribed once and routed to empty virtual hooks for subclasses.
 */
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class BaseUIView : BaseUIViewBase
    {
        /// <summary>
        /// This child is toggled with IsActive; subclasses may also look up their widgets under it.
        /// </summary>
        public GameObject uiContainer;
        protected Animator _animator;
        /// <summary>
        /// Stays false until AfterBind, so IsActive changes reported during binding are ignored.
        /// </summary>
        protected bool _isUFrameBindingFinished;

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected virtual void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        public override void KernelLoaded()
        {
            base.KernelLoaded();
            Initialize();
        }

        public override void Bind()
        {
            base.Bind();
            // Runs after base.Bind, so the view model is bound before handlers attach. Subclass
            // overrides call base.SubscribeEvent to keep the shared events.
            SubscribeEvent();
        }

        public override void AfterBind()
        {
            base.AfterBind();
            _isUFrameBindingFinished = true;
        }

        public override void IsActiveChanged(bool active)
        {
            if (!_isUFrameBindingFinished)
                return;

            Debug.Log("IsActiveChanged : " + active, gameObject);

            if (active)
                OnActive();
            else
                OnInactive();

            // The container is toggled after the hook, so on activation OnActive runs while the
            // container is still inactive.
            if (uiContainer != null)
            {
                uiContainer.SetActive(active);
            }
        }

        protected virtual void OnActive()
        {
            if (transform.rectTransform() != null)
            {
                // Moving to the last sibling draws this popup above its siblings in the canvas.
                transform.rectTransform().SetAsLastSibling();
            }
        }

        protected virtual void OnInactive()
        {
        }

        public virtual void Show()
        {
            Debug.Log("Show", gameObject);

            // Only a false value is changed, so a repeat Show raises no new IsActive change but
            // still replays the animation.
            if (!BaseUI.IsActive)
            {
                BaseUI.IsActive = true;
            }

            if (_animator != null)
            {
                // Clearing all three triggers first keeps a pending one from firing right after
                // the new trigger.
                ResetAniamtorTrigger();
                _animator.SetTrigger("Show");
            }
        }

        protected virtual void Hide()
        {
            Debug.Log("Hide", gameObject);

            // Hide only plays the animation; IsActive stays true.
            if (_animator != null)
            {
                ResetAniamtorTrigger();
                _animator.SetTrigger("Hide");
            }
        }

        protected virtual void HideDirectly()
        {
            Debug.Log("HideDirectly", gameObject);

            if (_animator != null)
            {
                ResetAniamtorTrigger();
                _animator.SetTrigger("HideDirectly");
            }
        }

        public virtual void Close()
        {
            HideDirectly();
            // Clearing IsActive after the trigger runs OnInactive and deactivates uiContainer at
            // once, provided binding has finished.
            BaseUI.IsActive = false;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void SubscribeEvent()
        {
            // The load and reset hooks fire only for the Completed state.
            this.OnEvent<LoadAllDataEvent>()
                .Where(e => e.State == EventState.Completed)
                .Subscribe(_ => OnLoadAllDataCompletedEvent())
                .DisposeWith(this);

            this.OnEvent<ResetAllDataEvent>()
                .Where(e => e.State == EventState.Completed)
                .Subscribe(_ => OnResetAllDataCompletedEvent())
                .DisposeWith(this);

            // Only the end of a quest conversation reaches OnQuestEndEvent.
            this.OnEvent<ConversationEvent>()
                .Where(e => e.ConversationType == ConversationType.Quest && e.State == ConversationEventState.End)
                .Subscribe(OnQuestEndEvent)
                .DisposeWith(this);

            this.OnEvent<GameStatusChangedEvent>()
                .Subscribe(OnGameStatusChangedEvent)
                .DisposeWith(this);

            this.OnEvent<LevelStartReadyEvent>()
                .Subscribe(OnLevelStartReadyEvent)
                .DisposeWith(this);

            this.OnEvent<LevelEndReadyEvent>()
                .Subscribe(OnLevelEndReadyEvent)
                .DisposeWith(this);
        }

        protected virtual void ResetAniamtorTrigger()
        {
            _animator.ResetTrigger("Show");
            _animator.ResetTrigger("Hide");
            _animator.ResetTrigger("HideDirectly");
        }

        protected virtual void OnLoadAllDataCompletedEvent()
        {
        }

        protected virtual void OnResetAllDataCompletedEvent()
        {
        }

        protected virtual void OnQuestEndEvent(ConversationEvent data)
        {
        }

        protected virtual void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
        }

        protected virtual void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
        }

        protected void OnGameStatusChangedEvent(GameStatusChangedEvent data)
        {
            // Statuses other than these four are ignored. This dispatcher is not virtual, so
            // subclasses override the per-status hooks instead.
            switch (data.Status)
            {
                case GameStatus.Normal:
                    OnGameStatusNormalChanged(data);
                    break;
                case GameStatus.Event:
                    OnGameStatusEventChanged(data);
                    break;
                case GameStatus.Popup:
                    OnGameStatusPopupChanged(data);
                    break;
                case GameStatus.MainMenu:
                    OnGameStatusMainMenuChanged(data);
                    break;
            }
        }

        protected virtual void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
        }

        protected virtual void OnGameStatusMainMenuChanged(GameStatusChangedEvent data)
        {
        }
    }
}
