/*
 * Extends the object view for the player character. It forces the "Player" tag and caches the
 * touch-controller, gossip and trigger-box view components. While the player is enabled, it turns
 * off the main camera's AudioListener. Game status changes block or unblock player control and
 * stop movement where needed. The trigger box is shaped from a per-status offset table, or from a
 * temporary collider fitted to the body when no entry matches. Just before a save, the current
 * character and iso position are written into quest fields.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using PixelCrushers.DialogueSystem;
using PolyNav;
using UniRx;
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    [RequireComponent(typeof(PolyNavAgent))]
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Selector))]
    public class BasePlayerView : BasePlayerViewBase
    {
        #region Fields

        private Transform _transform;

        private BasePlayerTouchControllerVC _basePlayerTouchControllerVC;
        private BasePlayerGossipVC _basePlayerGossipVC;
        private BasePlayerTriggerBoxVC _basePlayerTriggerBoxVC;

        #endregion Fields


        #region MonoBehavior Methods

        /// <summary>
        /// Enabling the player turns the main camera's audio listener off, and disabling the player
        /// turns it back on.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            SetCameraListener(false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            SetCameraListener(true);
        }

        public override void Awake()
        {
            base.Awake();

            // Forces the tag regardless of how the prefab was set up.
            if (!this.CompareTag("Player"))
            {
                this.tag = "Player";
            }

            _basePlayerTouchControllerVC = GetComponent<BasePlayerTouchControllerVC>();
            _basePlayerGossipVC = GetComponent<BasePlayerGossipVC>();
            // Depends on base.Awake having already found _trTriggerBox. If the "TriggerBox" child
            // is missing, this line throws.
            _basePlayerTriggerBoxVC = _trTriggerBox.GetComponent<BasePlayerTriggerBoxVC>();

            _transform = transform;
        }
        #endregion MonoBehavior Methods


        #region BaseObjectView Methods

        /// <summary>
        /// rx를 이용해서 UniFrame Event 구독
        /// </summary>
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            this.OnEvent<SaveDSDataEvent>().
                Where(_ => gameObject.activeSelf).
                Where(a => a.State == EventState.Ready).Subscribe(_ =>
            {
                OnSaveDSDataReady();
            }).DisposeWith(this);
        }
        #endregion BaseObjectView Methods

        #region User Defined Methods

        public override void SpeedChanged(float speed)
        {
            base.SpeedChanged(speed);

            // Speed changes that arrive during binding are ignored. After binding, the new speed
            // becomes the navigation agent's max speed.
            if (!_isUFrameBindingFinished)
            {
                return;
            }

            if (_polyNav != null)
            {
                _polyNav.maxSpeed = speed;
            }
        }

        public override void StopMove()
        {
            base.StopMove();

            // Assumes a BasePlayerTouchControllerVC is on the same object. Without one, this call
            // throws.
            _basePlayerTouchControllerVC.CloseTouchPointerUI();
        }

        public override void SwapCharacter(SwapCharacterInfo targetNPCInfo)
        {
            base.SwapCharacter(targetNPCInfo);

            Debug.Log("SwapCharacter");

            Debug.LogFormat("old : {0}, new : {1}", this.bodyType, targetNPCInfo.bodyType);
            // isoTransform Position 위치는 각각 다르게 설정되어 있다.
            isoTransform.Position = targetNPCInfo.isoPosition;

            body = targetNPCInfo.body;
            // Passing false keeps the body's local position, rotation and scale relative to its
            // new parent, rather than its world placement.
            body.SetParent(_transform, false);

            this.bodyType = targetNPCInfo.bodyType;

            // Re-fetched because the auto-action component belongs to the newly attached body.
            characterAutoAction = body.GetComponent<Anima2dCharacterAutoAction>();
        }
        #endregion //User Defined Methods

        protected override void SetupName()
        {
            base.SetupName();

            // The in-game name comes from the "PlayerCharacter" field of the "Player" actor in the
            // Dialogue System Lua environment.
            BaseCharacter.NameInGame = DialogueLua.GetActorField("Player", "PlayerCharacter").AsString;
        }

        protected override void InitializeViewComponent()
        {
            base.InitializeViewComponent();

            // Both view components are optional, so each is initialized only if it was found in
            // Awake.
            if (_basePlayerTriggerBoxVC != null)
            {
                _basePlayerTriggerBoxVC.Initialize();
            }

            if (_basePlayerGossipVC != null)
            {
                _basePlayerGossipVC.Initialize();
            }
        }

        protected override void SetupOverrideActorName()
        {
            base.SetupOverrideActorName();
            Debug.Log("SetupOverrideActorName", gameObject);

            // Stops quietly when there is no override-name component.
            if (_overrideActorName == null)
            {
                return;
            }

            _overrideActorName.internalName = BasePlayer.NameInUnity;
            // The display name is the localized name of the database actor whose name matches the
            // current PlayerCharacter value as a string.
            _overrideActorName.overrideName = DialogueManager.MasterDatabase.GetActor(BasePlayer.PlayerCharacter.ToString()).LocalizedName;
        }

        protected override void SetupTriggerBox()
        {
            base.SetupTriggerBox();
            if (_trTriggerBox != null)
            {
                bool isSetup = false;
                // The first table entry whose objStatus equals the current status supplies the
                // offset, size and rotation. Later matches are skipped by the break.
                if (_basePlayerTriggerBoxVC.triggerBoxOffsetInfos != null && _basePlayerTriggerBoxVC.triggerBoxOffsetInfos.Length > 0)
                {
                    for (int i = 0; i < _basePlayerTriggerBoxVC.triggerBoxOffsetInfos.Length; i++)
                    {
                        if (_basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].objStatus == BasePlayer.Status)
                        {
                            _basePlayerTriggerBoxVC.boxCollider2D.offset = _basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].offset;
                            _basePlayerTriggerBoxVC.boxCollider2D.size = _basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].size;
                            _basePlayerTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(_basePlayerTriggerBoxVC.triggerBoxOffsetInfos[i].rotation);
                            isSetup = true;
                            break;
                        }
                    }
                }

                if (isSetup == false)
                {
                    // Fallback path: a temporary BoxCollider2D on the body is read only for its
                    // automatically fitted offset and size, and is destroyed below.
                    var animBoxCollider = body.gameObject.AddComponent<BoxCollider2D>();
                    _basePlayerTriggerBoxVC.boxCollider2D.transform.rotation = Quaternion.Euler(Vector3.zero);
                    _basePlayerTriggerBoxVC.boxCollider2D.offset = animBoxCollider.offset;
                    _basePlayerTriggerBoxVC.boxCollider2D.size = animBoxCollider.size;

                    var sizeY = animBoxCollider.size.y;
                    // Worked example with a body box 3 tall: height = 3 * 0.4 = 1.2, so the centre
                    // drops by 0.6. The new size Y is max(3 * 0.6, 1.2) = 1.8, which keeps the
                    // bottom edge where it was and trims the top.
                    float height = sizeY * (1f - TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT);
                    _basePlayerTriggerBoxVC.boxCollider2D.offset = new Vector2(_basePlayerTriggerBoxVC.boxCollider2D.offset.x, _basePlayerTriggerBoxVC.boxCollider2D.offset.y - height / 2);
                    _basePlayerTriggerBoxVC.boxCollider2D.size = new Vector2(Mathf.Max(_basePlayerTriggerBoxVC.boxCollider2D.size.x * TRIGGER_BOX_SIZE_OFFSET_X_DAMPING_PERCENT, TRIGGER_BOX_SIZE_X_MIN), Mathf.Max(_basePlayerTriggerBoxVC.boxCollider2D.size.y * TRIGGER_BOX_SIZE_OFFSET_Y_DAMPING_PERCENT, TRIGGER_BOX_SIZE_Y_MIN));
                    // Destroy takes effect at the end of the frame. The values have already been
                    // copied, so removing the collider does not change the trigger box.
                    Destroy(animBoxCollider);
                }
            }
        }
        private void SetCameraListener(bool active)
        {
            Debug.Log($"[SetCameraListener] {active}", gameObject);
            // Each lookup that finds nothing (tagged object, Camera, AudioListener) returns
            // silently without changing anything.
            var cameraObj = GameObject.FindWithTag("MainCamera");
            if (cameraObj == null)
            {
                return;
            }

            Camera camera = cameraObj.GetComponent<Camera>();
            if (camera == null)
            {
                return;
            }

            AudioListener cameraListener = camera.GetComponent<AudioListener>();
            if (cameraListener == null)
            {
                return;
            }

            cameraListener.enabled = active;
        }

        #region Add Events

        /// <summary>
        /// Normal and Minigame statuses give control back. Event and Popup statuses stop movement
        /// and block control.
        /// </summary>
        public override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);
            BasePlayer.BlockControl = false;
        }

        public override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);
            StopMove();
            BasePlayer.BlockControl = true;
        }

        public override void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusPopupChanged(data);

            StopMove();
            BasePlayer.BlockControl = true;
        }

        public override void OnGameStatusMinigameChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusMinigameChanged(data);
            BasePlayer.BlockControl = false;
        }

        public override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);
            // At the Start of level end, the player stops and loses control. The base handler then
            // deals with pooling at End.
            if (data.State == LevelEndReadyEventState.Start)
            {
                StopMove();
                BasePlayer.BlockControl = true;
            }
        }

        private void OnSaveDSDataReady()
        {
            Debug.Log("[OnSaveDSDataReady]");
            // The target quest is named by the Lua variable CurQuestMainName. The position is
            // stored as the vector's ToString text.
            string questName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            DialogueLua.SetQuestField(questName, "LastPlayerCharacter", BasePlayer.PlayerCharacter.ToString());
            DialogueLua.SetQuestField(questName, "LastPlayerPosition", this.isoTransform.Position.ToString());
        }

        protected override void RetrunToObjectPool()
        {
            base.RetrunToObjectPool();

            Debug.Log("RetrunToObjectPool", gameObject);

            // Pushes the object into the pool under the "Player" key, then resets gossip state.
            // This requires a BasePlayerGossipVC to have been found in Awake.
            ObjectPoolingManager.Instance.PushToObjectPool("Player", gameObject, "Player");
            _basePlayerGossipVC.ResetWhenReturnToObjectPool();
        }

        #endregion //Add Events
    }
}
