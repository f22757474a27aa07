/*
 * Shows a portal's unlocked state with a particle effect, a looping scale tween on its arrow
 * sprite and a bobbing name label. The unlocked state is also mirrored into a Dialogue System
 * actor field. Unlock is re-evaluated from the actor's "PortalUnlockCondition" Lua value at level
 * start and after event conversations end. In debug builds it is also re-evaluated when event
 * dialogue data is changed from debug tools. The Event game status hides all portal visuals and
 * its trigger box, and the Normal status restores them only while the portal is unlocked.
 */
using DG.Tweening;
using PixelCrushers.DialogueSystem;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    public class BasePortalView : BasePortalViewBase
    {
        #region Fields

        private TextMeshProUGUI _textName;

        private Transform _nameUI;
        private ParticleSystem _particleSystem;
        private Renderer _renderer;

        private GameObject _triggerBoxGO;
        private Transform _sprite;

        private Tweener _portalArrowTweener;
        private Tweener _nameUITweener;

        #endregion Fields

        #region UFrame Methods

        /// <summary>
        /// rx를 이용해서 UniFrame Event 구독
        /// </summary>
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // This subscription exists only in development builds.
            if (Debug.isDebugBuild == true)
            {
                this.OnEvent<DialogueDataChangedFromDebugEvent>().
                    Where(a => a.DialogueDataType == DialogueDataType.Event).
                    Where(a => a.EventDetailInfo != null).
                    Subscribe(_ =>
                    {
                        BasePortal.IsUnlocked = Lua.IsTrue(DialogueManager.MasterDatabase.GetActor(BasePortal.NameInUnity).LookupValue("PortalUnlockCondition"));
                    }).DisposeWith(this);
            }
        }
        #endregion UFrame Methods

        #region MonoBehavior Methods

        /// <summary>
        /// Kills both tweens so they stop driving transforms that are being destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // portal arrow tweener kill
            if (_portalArrowTweener != null)
            {
                _portalArrowTweener.Kill();
            }

            // name UI
            if (_nameUITweener != null)
            {
                _nameUITweener.Kill();
            }
        }

        public override void Awake()
        {
            base.Awake();

            _particleSystem = GetComponentInChildren<ParticleSystem>();
            _renderer = GetComponent<Renderer>();

            _nameUI = this.transform.Find("NameUI");
            // Requires the "NameUI" child with a "TextName" child that has a TextMeshProUGUI. If
            // either is missing, Awake throws.
            _textName = _nameUI.Find("TextName").GetComponent<TextMeshProUGUI>();

            _sprite = this.transform.Find("Sprite");
            _triggerBoxGO = this.transform.Find("TriggerBox").gameObject;
        }

        #endregion MonoBehavior Methods

        #region User Defined Methods

        public override void Initialize()
        {
            base.Initialize();
            // Runs after base initialization, so BasePortal.NameInUnity is already set when the
            // label text is looked up.
            SetupOverrideActorName();
        }

        public override void IsUnlockedChanged(bool isUnlocked)
        {
            base.IsUnlockedChanged(isUnlocked);

            // Changes raised during binding are ignored. Visuals and the Lua field update only for
            // changes after AfterBind.
            if (!_isUFrameBindingFinished)
            {
                return;
            }

            Debug.Log($"IsUnlockedChanged : {isUnlocked}", gameObject);
            // Mirrors the new state into the actor's "IsUnlocked" field, keyed by NameInUnity.
            DialogueLua.SetActorField(BasePortal.NameInUnity, "IsUnlocked", isUnlocked);
            SetPortalFx(isUnlocked);
            SetPortalArrow(isUnlocked);
            SetNameUI(isUnlocked);
        }

        protected override void SetupOverrideActorName()
        {
            base.SetupOverrideActorName();

            Debug.Log("SetupOverrideActorName", gameObject);
            _textName.text = DialogueManager.MasterDatabase.GetActor(BasePortal.NameInUnity).LocalizedName;
        }

        private void SetPortalArrow(bool active)
        {
            _sprite.gameObject.SetActive(active);
            if (_portalArrowTweener == null)
            {
                // Created on first use, with loops set to -1 for endless yoyo scaling toward (1.1,
                // 1.1, 2) over one second.
                _portalArrowTweener = _sprite.DOScale(new Vector3(1.1f, 1.1f, 2f), 1).SetLoops(-1, LoopType.Yoyo);
            }

            if (active)
            {
                _portalArrowTweener.Play();
            }
            else
            {
                // Rewind puts the sprite back at its starting scale and leaves the tween paused,
                // ready for the next Play.
                _portalArrowTweener.Rewind(true);
            }
        }

        private void SetNameUI(bool active)
        {
            _nameUI.gameObject.SetActive(active);
            if (_nameUITweener == null)
            {
                // Created on first use. It moves the label's local Y to 8 and back linearly, one
                // second per leg, without end.
                _nameUITweener = _textName.transform.DOLocalMoveY(8, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            }

            if (active)
            {
                _nameUITweener.Play();
            }
            else
            {
                _nameUITweener.Rewind(true);
            }
        }

        private void SetPortalFx(bool active)
        {
            if (active)
            {
                if (_particleSystem != null)
                    _particleSystem.Play();
            }
            else
            {
                if (_particleSystem != null)
                    _particleSystem.Stop();
            }
        }

        /// <summary>
        /// Hides the name text for one frame and then shows it again.
        /// </summary>
        private System.Collections.IEnumerator OnRefreshText()
        {
            _textName.enabled = false;
            yield return null;
            _textName.enabled = true;
        }

        #endregion //User Defined Methods

        protected override void OnResetAllDataCompletedEvent(ResetAllDataEvent data)
        {
            base.OnResetAllDataCompletedEvent(data);

            // On a completed full reset, the portal's next-level collection is emptied.
            BasePortal.NextLevelCollections.Clear();
        }

        public override void OnLevelStartReadyEvent(LevelStartReadyEvent data)
        {
            base.OnLevelStartReadyEvent(data);
            // Unlock is re-evaluated only for the Start state of level-start readiness.
            if (data.State == LevelStartReadyEventState.Start)
            {
                BasePortal.IsUnlocked = Lua.IsTrue(DialogueManager.MasterDatabase.GetActor(BasePortal.NameInUnity).LookupValue("PortalUnlockCondition"));
            }
        }

        public override void OnEventEndEvent()
        {
            base.OnEventEndEvent();
            BasePortal.IsUnlocked = Lua.IsTrue(DialogueManager.MasterDatabase.GetActor(BasePortal.NameInUnity).LookupValue("PortalUnlockCondition"));
        }

        #region GameStatusChanged

        public override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);
            SetPortalFx(false);
            SetNameUI(false);
            SetPortalArrow(false);
            // Deactivating the trigger box object also disables its colliders for the duration of
            // the event.
            _triggerBoxGO.SetActive(false);
        }

        public override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);
            // A locked portal re-enables nothing here, so whatever was hidden during an earlier
            // Event status stays hidden.
            if (BasePortal.IsUnlocked)
            {
                SetPortalFx(true);
                SetNameUI(true);
                SetPortalArrow(true);
                _triggerBoxGO.SetActive(true);
            }
        }

        #endregion //GameStatusChanged
    }
}
