/*
 * Binds a Unity game object to the uFrame kernel lifecycle. Awake caches the IsoTransform and the
 * "TriggerBox" and "TriggerIcon" children. KernelLoaded runs Initialize once: it sets the name,
 * executes the setup command and initializes view components. Bind then subscribes to kernel
 * events, and AfterBind marks binding as finished. Every event subscription ignores events while
 * the game object is inactive and routes them to virtual hooks that subclasses override.
 * DestroySelf and the level-end handler either return the object to a pool or destroy it.
 */
using System.Collections;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    /// <summary>
    /// BaseObject에서 Emit한 event를 구독하는 클래스
    /// </summary>
    [RequireComponent(typeof(IsoTransform))]
    public class BaseObjectView : BaseObjectViewBase
    {
        #region Constants

        protected const float TRIGGER_ICON_OFFSET = 0.15f;
        /// <summary>
        /// These multiply the body-derived trigger box size in BasePlayerView.SetupTriggerBox: the
        /// X factor keeps the full width, and the Y factor keeps 60 percent of the height.
        /// </summary>
        protected const float TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT = 1f;
        protected const float TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT = 0.6f;

        protected const float ITEM_TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT = 3.0f;
        protected const float ITEM_TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT = 1.8f;

        /// <summary>
        /// Lower bounds applied after scaling. For example, a body 1.5 wide gives a box max(1.5 *
        /// 1, 2) = 2 wide.
        /// </summary>
        protected const float TRIGGER_BOX_SIZE_X_MIN = 2f;
        protected const float TRIGGER_BOX_SIZE_Y_MIN = 1.2f;

        #endregion Constants

        #region Fields

        public IsoTransform isoTransform;

        /// <summary>
        /// Filled in Awake by child name. Each stays null when that child does not exist.
        /// </summary>
        protected Transform _trTriggerBox;
        protected Transform _trTriggerIcon;

        /// <summary>
        /// Set in AfterBind. Subclass change handlers return early until it is true, so property
        /// callbacks raised during binding do not touch visuals or navigation.
        /// </summary>
        protected bool _isUFrameBindingFinished;

        /// <summary>
        /// Guards Initialize so it runs only on the first KernelLoaded call.
        /// </summary>
        protected bool _isInitialized;
        /// <summary>
        /// Chooses the teardown path in DestroySelf and OnLevelEndReadyEvent: return to the pool
        /// when true, Destroy otherwise.
        /// </summary>
        protected bool _isObjectPoolObj;

        #endregion Fields

        #region BaseMonoBehaviour Methods

        public virtual void Awake()
        {
            isoTransform = GetComponent<IsoTransform>();

            // Looks up the child only when no reference is set yet, so an existing assignment is
            // not overwritten.
            if (_trTriggerBox == null)
            {
                _trTriggerBox = transform.Find("TriggerBox");
            }

            if (_trTriggerIcon == null)
            {
                _trTriggerIcon = transform.Find("TriggerIcon");
            }
        }

        #endregion BaseMonoBehaviour Methods

        #region uFrame.Kernel.View Methods

        public override void KernelLoaded()
        {
            base.KernelLoaded();

            Debug.Log($"_isInitialized : {_isInitialized}");
            if (!_isInitialized)
            {
                Initialize();
                _isInitialized = true;
            }
        }

        public override void Bind()
        {
            base.Bind();

            // Subscriptions are created during Bind, so no event handler runs before uFrame binds
            // this view.
            SubscribeEvent();
        }

        // execute when uframe process done.
        public override void AfterBind()
        {
            base.AfterBind();

            _isUFrameBindingFinished = true;
        }

        #endregion //uFrame.Kernel.View Methods

        /// <summary>
        /// object 초기화
        /// </summary>
        public virtual void Initialize()
        {
            Debug.Log("Initialize", this.gameObject);

            // SetupName runs first so the view model carries this object's name before the setup
            // command executes and before view components initialize.
            SetupName();
            ExecuteSetupObject(gameObject);

            InitializeViewComponent();
            Debug.Log("completed initialization");
        }

        public override void SetupObjectExecuted(SetupObjectCommand command)
        {
        }

        /// <summary>
        /// The base version only reactivates the object and completes in the same frame, and the
        /// duration is not applied. Subclasses provide the visual fade.
        /// </summary>
        public virtual IEnumerator FadeIn(float duration = 1.5f)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            yield break;
        }

        public virtual IEnumerator FadeOut(float duration = 1.5f)
        {
            yield break;
        }

        public virtual void SetVisible(bool visible)
        {
        }

        /// <summary>
        /// When fadeOut is true, teardown waits for the FadeOut coroutine to finish. The object is
        /// then pooled or destroyed depending on _isObjectPoolObj.
        /// </summary>
        public virtual IEnumerator DestroySelf(bool fadeOut)
        {
            if (fadeOut)
            {
                yield return StartCoroutine(FadeOut());
            }

            if (_isObjectPoolObj)
            {
                RetrunToObjectPool();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// ufame Event의 Command를 Subscribe
        /// </summary>
        protected virtual void SubscribeEvent()
        {
            Debug.Log("SubscribeEvent");
            // DisposeWith(this) ties each subscription to the view's lifetime. A status outside
            // the four cases is ignored by the switch.
            this.OnEvent<GameStatusChangedEvent>().Where(_ => gameObject.activeSelf).Subscribe(a =>
            {
                switch (a.Status)
                {
                    case GameStatus.Normal:
                        OnGameStatusNormalChanged(a);
                        break;

                    case GameStatus.Event:
                        OnGameStatusEventChanged(a);
                        break;

                    case GameStatus.Popup:
                        OnGameStatusPopupChanged(a);
                        break;

                    case GameStatus.Minigame:
                        OnGameStatusMinigameChanged(a);
                        break;
                }
            }).DisposeWith(this);

            // Only the Completed state triggers the handler, which re-runs object setup against
            // the freshly loaded data.
            this.OnEvent<LoadDSDataEvent>().Where(_ => gameObject.activeSelf).Where(a => a.State == EventState.Completed).Subscribe(_ =>
            {
                OnLoadDSDataCompletedEvent();
            }).DisposeWith(this);

            this.OnEvent<ResetAllDataEvent>().Where(_ => gameObject.activeSelf).Where(a => a.State == EventState.Completed).Subscribe(OnResetAllDataCompletedEvent).DisposeWith(this);

            this.OnEvent<LevelStartReadyEvent>().Where(_ => gameObject.activeSelf).Subscribe(OnLevelStartReadyEvent).DisposeWith(this);
            this.OnEvent<LevelEndReadyEvent>().Where(_ => gameObject.activeSelf).Subscribe(OnLevelEndReadyEvent).DisposeWith(this);

            // This subscription and the next both listen for ConversationEvent. A quest-type
            // conversation whose info also reports IsEvent at End fires both OnQuestEndEvent and
            // OnEventEndEvent.
            this.OnEvent<ConversationEvent>().Where(_ => gameObject.activeSelf).Where(a => a.ConversationType == ConversationType.Quest).Where(a => a.State == ConversationEventState.End).Subscribe(_ =>
            {
                OnQuestEndEvent();
            }).DisposeWith(this);

            this.OnEvent<ConversationEvent>().Where(a => gameObject.activeSelf && a.State == ConversationEventState.End && a.ConversationInfo.IsEvent()).Subscribe(_ =>
            {
                OnEventEndEvent();
            }).DisposeWith(this);
        }

        /// <summary>
        /// initialize compoent
        /// </summary>
        protected virtual void InitializeViewComponent()
        {

        }

        /// <summary>
        /// setup overrideName
        /// </summary>
        protected virtual void SetupOverrideActorName()
        {
        }

        /// <summary>
        /// setup name
        /// </summary>
        protected virtual void SetupName()
        {
            // Copies the Unity object name into the view model's NameInUnity, which subclasses use
            // as their Dialogue System actor key.
            BaseObject.NameInUnity = name;
        }


        /// <summary>
        /// pooling obj를 objectPool로 되돌려 보내는 메소드 
        /// </summary>
        protected virtual void RetrunToObjectPool()
        {
        }

        #region Add InteractHandler

        public virtual void OnConversationStart(Transform actor)
        {
        }

        public virtual void OnConversationEnd(Transform actor)
        {
        }

        public virtual void OnConversationCancelled(Transform actor)
        {
        }

        #endregion Add InteractHandler

        #region Add Event Method

        protected virtual void OnResetAllDataCompletedEvent(ResetAllDataEvent data)
        {
        }

        /// <summary>
        /// Executing setup again lets the object rebuild its state from the newly loaded Dialogue
        /// System data.
        /// </summary>
        protected virtual void OnLoadDSDataCompletedEvent()
        {
            ExecuteSetupObject(gameObject);
        }

        #region GameStatus Changed Method

        public virtual void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnGameStatusMinigameChanged(GameStatusChangedEvent data)
        {
        }

        #endregion //GameStatus Changed Method

        public virtual void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
        }

        public virtual void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            // Only the End state acts, and only pooled objects are returned. Non-pooled objects
            // are left in place.
            if (data.State == LevelEndReadyEventState.End)
            {
                if (_isObjectPoolObj)
                {
                    RetrunToObjectPool();
                }
            }
        }

        public virtual void OnQuestEndEvent()
        {
        }

        public virtual void OnEventEndEvent()
        {
        }

        #endregion //Add Event Method
    }
}
