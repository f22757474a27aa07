/*
 * Drives a pooled, navigating character in the scene. It reacts to follow and stop-follow commands
 * addressed to its GameObject name, walks along a PolyNav agent, and rebuilds its visible body
 * when the bound status selects a different body type. StatusChanged is the hub: it mirrors the
 * status into the Dialogue System's Lua actor table, loads the status record keyed by name and
 * status, swaps the body only when its type differs, then places the trigger icon and bark UI from
 * the body's bounds. The body's Anima2dCharacterAutoAction, held in characterAutoAction, is shared
 * by direction, fading, visibility and pooling calls, so a body must exist before them.
 */
using System.Collections;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.TextMeshPro;
using UnityEngine;
using PolyNav;
using GameDataEditor;
using UnityEngine.UI;
using System;
using System.Linq;
using BehaviorDesigner.Runtime;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    /// <summary>
    /// Snapshot of what another character view needs to take over this one: name, status, body
    /// type, body transform and isometric position, all read when the struct is built.
    /// </summary>
    public struct SwapCharacterInfo
    {
        public string nameInGame;
        public int status;
        public string bodyType;
        public Transform body;
        public Vector3 isoPosition;

        /// <summary>
        /// Reads BaseCharacter, bodyType, body and isoTransform from the view, so the view must
        /// already be bound and have a body; body holds a reference to the same Transform, not a
        /// duplicate.
        /// </summary>
        public SwapCharacterInfo(BaseCharacterView view)
        {
            nameInGame = view.BaseCharacter.NameInGame;
            status = view.BaseCharacter.Status;
            bodyType = view.bodyType;
            body = view.body;
            isoPosition = view.isoTransform.Position;
        }
    }

    /// <summary>
    /// Concrete character view over the generated base; subclasses override the virtual setup
    /// steps, swap, follow and bark hooks.
    /// </summary>
    public class BaseCharacterView : BaseCharacterViewBase
    {
        public bool facingLeft;

        /// <summary>
        /// Prefab key of the body now instantiated. StatusChanged compares it with the new record's
        /// bodyType to decide whether to rebuild; it stays null until SetupBody succeeds.
        /// </summary>
        [NonSerialized] public string bodyType;

        /// <summary>
        /// Child named "Body" that SetupBody creates from the prefab and destroys on the next body
        /// change.
        /// </summary>
        [NonSerialized] public Transform body;

        /// <summary>
        /// Taken from the current body in SetupBody and replaced along with it.
        /// </summary>
        [NonSerialized] public Anima2dCharacterAutoAction characterAutoAction;

        /// <summary>
        /// Optional navigation agent; Move and SetPosition assume it exists, the other uses check
        /// for null.
        /// </summary>
        protected PolyNavAgent _polyNav;
        protected Vector3 _nextWorldPos;
        protected TextMeshProBarkUI _barkUI;
        protected bool _isTriggerIconAndTriggerBoxAndGossipUISetup = false;
        protected OverrideActorName _overrideActorName;

        /// <summary>
        /// The child behavior tree named FollowTarget found by the last FollowTarget call;
        /// StopFollow disables it.
        /// </summary>
        BehaviorTree _followTargetTree = null;

        /// <summary>
        /// Sets the agent's goal to where the character now stands, picks the nav map containing
        /// it, and subscribes the arrival and invalid-destination callbacks that OnDisable removes.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            if (_polyNav != null)
            {
                _polyNav.primeGoal = transform.position;
                SetPolyNavMap();

                _polyNav.OnDestinationReached += OnDestinationReached;
                _polyNav.OnDestinationInvalid += OnDestinationInvalid;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_polyNav != null)
            {
                _polyNav.OnDestinationReached -= OnDestinationReached;
                _polyNav.OnDestinationInvalid -= OnDestinationInvalid;
            }
        }

        /// <summary>
        /// Removing a handler that is not subscribed has no effect on a C# event, so this also
        /// works after OnDisable has run.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribe
            if (_polyNav != null)
            {
                _polyNav.OnDestinationReached -= OnDestinationReached;
                _polyNav.OnDestinationInvalid -= OnDestinationInvalid;
            }
        }

        /// <summary>
        /// Commands arrive on the shared event bus; the Where filters keep only those whose
        /// SubjectNameInUnity equals this GameObject's name by ordinal comparison, so renaming the
        /// object changes which commands it gets. Both subscriptions are disposed with the view.
        /// </summary>
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            OnEvent<FollowTargetCommand>().Where(a => string.Equals(gameObject.name, a.SubjectNameInUnity)).Subscribe(a =>
            {
                FollowTarget(a.TargetNameInUnity);
            }).DisposeWith(this);

            OnEvent<StopFollowingCommand>().Where(a => string.Equals(gameObject.name, a.SubjectNameInUnity)).Subscribe(_ =>
            {
                StopFollow();
            }).DisposeWith(this);
        }

        /// <summary>
        /// Needs a child named BarkUI with a TextMeshProBarkUI; without it Find returns null and
        /// the GetComponent call throws. OverrideActorName is added when absent.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            // 초기화
            facingLeft = true;
            _barkUI = transform.Find("BarkUI").GetComponent<TextMeshProBarkUI>();
            _overrideActorName = transform.GetOrAddComponent<OverrideActorName>();
            _polyNav = GetComponent<PolyNavAgent>();

            if (_polyNav != null)
            {
                _polyNav.OnDestinationReached += OnDestinationReached;
                _polyNav.OnDestinationInvalid += OnDestinationInvalid;
            }
        }

        /// <summary>
        /// Marks the view as pool-owned and deactivates it; RetrunToObjectPool reads this flag to
        /// reset the view instead of destroying it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Debug.Log("Initialize", gameObject);
            _isObjectPoolObj = true;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Ignores changes that arrive before uFrame binding completes. Example: NameInGame "Guard"
        /// with status 2 loads the record keyed "Guard_2"; if its bodyType differs from the current
        /// one, body, animation and trigger box are rebuilt, and the icon and bark positions are
        /// recomputed either way.
        /// </summary>
        override public void StatusChanged(int status)
        {
            if(!_isUFrameBindingFinished)
            {
                return;
            }
            Debug.Log("status : " + status, gameObject);
            // Lets dialogue conditions read the character's status as the actor's Status field.
            DialogueLua.SetActorField(BaseCharacter.NameInGame, "Status", status);

            GDEObjectStatusDataData objectStatusData = new GDEObjectStatusDataData(BaseCharacter.NameInGame + "_" + status);
            if(!string.Equals(bodyType, objectStatusData.bodyType))
            {
                // 상태과 변해 Body 변경필요
                SetupBody(objectStatusData);
                SetupAnimationClip(objectStatusData);
                SetupTriggerBox();
            }
            // Runs even without a body change and reads the body's bounds, so at least one body
            // must have been built.
            SetupTriggerIcon(objectStatusData);
            SetupGossipUI(objectStatusData);

            // CharacterAutoAction 상태 Update
            characterAutoAction.SetCharacterVariation(status-1, true);
        }

        /// <summary>
        /// Pushes the bound speed into the agent's maximum speed; with no agent it only logs.
        /// </summary>
        public override void SpeedChanged(float speed)
        {
            Debug.Log("speed : " + speed, gameObject);
            if (_polyNav != null)
            {
                _polyNav.maxSpeed = speed;
            }
        }

        /// <summary>
        /// If the view model is not available yet, KernelLoaded is called first so BaseCharacter is
        /// set before name, actor name and speed read it; Status is assigned last, after those
        /// steps.
        /// </summary>
        public virtual void SetupCharacter(int status)
        {
            Debug.Log("SetupCharacter", gameObject);
            if(BaseCharacter == null)
            {
                KernelLoaded();
            }
            SetupName();
            SetupOverrideActorName();
            SetupSpeed();

            BaseCharacter.Status = status;
        }

        /// <summary>
        /// OnReached is passed as the arrival callback and stops the agent.
        /// </summary>
        public virtual void Move(Vector2 pos)
        {
            _polyNav.SetDestination(pos, OnReached);
        }

        public virtual void StopMove()
        {
            Debug.Log("BaseCharacter - StopMove", gameObject);
            if (_polyNav != null)
            {
                _polyNav.Stop();
            }
        }

        /// <summary>
        /// Stops the agent before moving it so it stops steering toward its old goal, moves the
        /// isometric transform, lets the body follow, then reselects the nav map if the new spot
        /// lies outside the current one.
        /// </summary>
        public void SetPosition(Vector3 targetIsoPosition)
        {
            StopMove();

            isoTransform.Position = targetIsoPosition;
            characterAutoAction.SetPosition();

            // Reselects only when a map is already assigned and the new point is outside it; with
            // no map nothing is chosen here.
            if (_polyNav.map != null && !_polyNav.map.PointIsValid(_polyNav.position))
            {
                SetPolyNavMap();
            }
        }

        /// <summary>
        /// Scans every PolyNav2D in the scene and takes the first whose area contains the agent's
        /// position; if none does, the current map is kept. With overlapping maps the pick follows
        /// FindObjectsOfType order.
        /// </summary>
        private void SetPolyNavMap()
        {
            var curMap = FindObjectsOfType<PolyNav2D>().FirstOrDefault(m => (m.PointIsValid(_polyNav.position)));
            if (curMap != null)
            {
                _polyNav.map = curMap;
            }
        }

        public void SetDirection(ObjectDirection objectDirection)
        {
            characterAutoAction.SetDirection(objectDirection);
        }

        public void SetDirection(Vector3 targetPos)
        {
            characterAutoAction.SetDirection(targetPos);
        }

        /// <summary>
        /// Does nothing here; overrides receive the snapshot of the character being replaced.
        /// </summary>
        public virtual void SwapCharacter (SwapCharacterInfo dest)
        {
        }

        /// <summary>
        /// Stops moving, waits for the end of the frame, then faces the target; without a body the
        /// turn is skipped. target must not be null, since its name is logged first.
        /// </summary>
        public virtual IEnumerator LookAt(Transform target)
        {
            Debug.Log("LookAt : " + target.name, gameObject);
            StopMove();
            yield return new WaitForEndOfFrame();

            if(characterAutoAction != null)
            {
                characterAutoAction.SetDirection(target.position);
            }
        }

        /// <summary>
        /// Searches this object and its children for a behavior tree whose name is FollowTarget,
        /// sets its target variable to the character found by the given name, and enables it. When
        /// no tree matches, FirstOrDefault leaves _followTargetTree null and StopFollow then does
        /// nothing.
        /// </summary>
        public virtual void FollowTarget(string target)
        {
            // setup target
            var trees = transform.GetComponentsInChildren<BehaviorTree>();
            if(trees != null)
            {
                _followTargetTree = trees.FirstOrDefault(a=> {
    return string.Equals(a.BehaviorName, "FollowTarget" );
    });
                if(_followTargetTree != null)
                {
                    var targetObject = MMTools.GetObject(ObjectType.Character, target);
                    _followTargetTree.SetVariableValue("target", targetObject);
                    _followTargetTree.EnableBehavior();
                }
            }
            else
            {
                _followTargetTree = null;
            }
        }

        /// <summary>
        /// Disables the tree but keeps the reference; each FollowTarget call searches again anyway.
        /// </summary>
        private void StopFollow()
        {
            if (_followTargetTree != null)
            {
                _followTargetTree.DisableBehavior();
            }
        }

        /// <summary>
        /// The base fade is started without waiting and only the body's fade is awaited, so both
        /// run side by side with the same duration.
        /// </summary>
        public override IEnumerator FadeIn(float duration = 1.5f)
        {
            StartCoroutine(base.FadeIn(duration));
            yield return StartCoroutine(characterAutoAction.FadeIn(duration));
        }

        /// <summary>
        /// Fades only the body; the base FadeOut is not started here.
        /// </summary>
        public override IEnumerator FadeOut(float duration = 1.5f)
        {
            yield return StartCoroutine(characterAutoAction.FadeOut(duration));
        }

        /// <summary>
        /// Visibility is handed entirely to the body component, so a body must exist.
        /// </summary>
        public override void SetVisible(bool visible)
        {
            Debug.Log("SetVisible : " + visible, gameObject);
            if (visible == true)
            {
                characterAutoAction.SetVisible();
            }
            else
            {
                characterAutoAction.SetInvisible();
            }
        }

        /// <summary>
        /// Takes the Speed field of the actor named NameInGame from the master dialogue database,
        /// or 3 when that actor is missing.
        /// </summary>
        protected virtual void SetupSpeed()
        {
            var actor = DialogueManager.MasterDatabase.GetActor(BaseCharacter.NameInGame);
            if(actor == null)
            {
                BaseCharacter.Speed = 3f;
            }
            else
            {
                BaseCharacter.Speed = actor.LookupFloat("Speed");
            }
        }

        /// <summary>
        /// Replaces the body with the prefab named by the record's bodyType. The old body's facing
        /// is read before it is destroyed and given to the new one, so a status change keeps the
        /// character's direction; with no previous body it faces LeftDown. An empty bodyType logs a
        /// warning and leaves body and bodyType as they were.
        /// </summary>
        protected virtual void SetupBody(GDEObjectStatusDataData gdeObjectStatus)
        {
            Debug.Log("SetupBody : " + gdeObjectStatus.bodyType, gameObject);

            if (string.IsNullOrEmpty(gdeObjectStatus.bodyType))
            {
                Debug.LogWarningFormat("bodyType is empty or null. please input bodyType. ObjectName : {0}, Key : {1}", name, gdeObjectStatus.Key);
                return;
            }

            Debug.LogFormat(gameObject, "curBody : {0}, nextBody : {1}", bodyType, gdeObjectStatus.bodyType);

            ObjectDirection objectDirection = ObjectDirection.LeftDown;
            if (body != null)
            {
                objectDirection = characterAutoAction.GetDirection();
                Destroy(body.gameObject);
            }

            Debug.Log("Instantiate Body : " + gdeObjectStatus.bodyType, gameObject);
            // The loaded prefab must carry Anima2dCharacterAutoAction, or the lines that use
            // characterAutoAction fail.
            var bodyPrefab = ResourceManager.Load<GameObject>("Prefabs/Characters/Bodies/", gdeObjectStatus.bodyType, ResourceManager.CacheLifeTime.World);
            var bodyObject = GameObject.Instantiate(bodyPrefab);
            body = bodyObject.transform;
            body.name = "Body";
            // worldPositionStays is false, so the prefab's local offsets are kept relative to the
            // character.
            body.SetParent(transform, false);
            this.bodyType = gdeObjectStatus.bodyType;
            characterAutoAction = body.GetComponent<Anima2dCharacterAutoAction>();
            // Reset comes first so the preserved facing and the record's direction-change
            // permission are applied to a fresh state.
            characterAutoAction.Reset();
            characterAutoAction.SetDirection(objectDirection);
            characterAutoAction.isDirectionChangeAvailable = gdeObjectStatus.isDirectionChangeAvailable;
            Debug.Log("InstantiateBody Succuess", gameObject);
        }

        protected virtual void SetupAnimationClip(GDEObjectStatusDataData gdeObjectStatus)
        {
            Debug.Log("SetupAnimationClip " + gdeObjectStatus.defaultAnimationName, gameObject);

            if (string.IsNullOrEmpty(gdeObjectStatus.defaultAnimationName))
            {
                Debug.Log("default animation is empty : " + gdeObjectStatus.Key, gameObject);
                return;
            }

            Debug.Log("characterAutoAction.IdleAnimClipName : " + gdeObjectStatus.defaultAnimationName, gameObject );
        }

        /// <summary>
        /// Moves the icon only when it exists and the character is in the dialogue database. A
        /// non-zero triggerIconOffset sets x and y directly; zero places it centered and
        /// TRIGGER_ICON_OFFSET above the bounds' top. Example: center y 1 with extent y 0.5 gives y
        /// = 1.5 + TRIGGER_ICON_OFFSET. z is always the bounds' center.
        /// </summary>
        protected virtual void SetupTriggerIcon(GDEObjectStatusDataData gdeObjectStatus)
        {
            Bounds bounds = characterAutoAction.characterBounds;

            if (_trTriggerIcon != null)
            {
                var actor = DialogueManager.MasterDatabase.GetActor(BaseCharacter.NameInGame);
                if (actor == null)
                {
                    Debug.LogWarningFormat("{0} don't exist in DialogueDatabase", BaseCharacter.NameInGame);
                }
                else
                {
                    Debug.Log("gdeObjectStatus.triggerIconOffset : " + gdeObjectStatus.triggerIconOffset, gameObject);
                    if (gdeObjectStatus.triggerIconOffset != Vector2.zero)
                    {
                        _trTriggerIcon.localPosition = new Vector3(gdeObjectStatus.triggerIconOffset.x, gdeObjectStatus.triggerIconOffset.y, bounds.center.z);
                    }
                    else
                    {
                        _trTriggerIcon.localPosition = new Vector3(0, bounds.center.y + bounds.extents.y + TRIGGER_ICON_OFFSET, bounds.center.z);
                    }
                }
            }
        }

        protected virtual void SetupTriggerBox()
        {
        }

        /// <summary>
        /// Same placement rule as the trigger icon, applied to the bark UI with z fixed at 0 and no
        /// database check; if the bark UI's transform is not a RectTransform the cast yields null
        /// and nothing moves.
        /// </summary>
        protected virtual void SetupGossipUI(GDEObjectStatusDataData gdeObjectStatus)
        {
            Debug.Log("SetupGossipUI", gameObject);
            RectTransform barkOverlayCanvasTransform = _barkUI.transform as RectTransform;
            Bounds bounds = characterAutoAction.characterBounds;

            if (barkOverlayCanvasTransform != null)
            {
                if (gdeObjectStatus.triggerIconOffset != Vector2.zero)
                {
                    barkOverlayCanvasTransform.localPosition = new Vector3(gdeObjectStatus.triggerIconOffset.x, gdeObjectStatus.triggerIconOffset.y, 0);
                }
                else
                {
                    barkOverlayCanvasTransform.localPosition = new Vector3(0f, bounds.center.y + bounds.extents.y + TRIGGER_ICON_OFFSET, 0f);
                }
            }
        }

        /// <summary>
        /// Empty hooks for subclasses to react to bark start, end and each line.
        /// </summary>
        public virtual void OnBarkStart(Transform actor)
        {

        }

        public virtual void OnBarkEnd(Transform actor)
        {
        }

        public virtual void OnBarkLine(Subtitle subtitle)
        {
        }

        /// <summary>
        /// Arrival callback from Move; stops the agent whether or not the goal was reached.
        /// </summary>
        public void OnReached(bool isReached)
        {
            StopMove();
        }
        public void OnDestinationReached()
        {
        }

        public void OnDestinationInvalid()
        {
        }

        /// <summary>
        /// Back in normal play, a bark still playing when an event hid it is shown again.
        /// </summary>
        public override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);

            if (_barkUI != null && _barkUI.IsPlaying == true)
            {
                _barkUI.Show();
            }
        }

        public override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);

            // 이벤트 시작시 BarkUI 숨김
            if (_barkUI != null)
            {
                _barkUI.Hide();
            }
        }

        /// <summary>
        /// Only the Start state hides the bark; other level-end states leave it alone.
        /// </summary>
        public override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);

            // 레벨이 끝나면 BarkUI 숨김
            if (data.State == LevelEndReadyEventState.Start && _barkUI != null)
            {
                _barkUI.Hide();
            }
        }

        /// <summary>
        /// Always asks the game manager to drop this object from its character collection, then
        /// either stops and resets a pooled view, keeping its GameObject, or destroys a view that
        /// is not pooled.
        /// </summary>
        protected override void RetrunToObjectPool()
        {
            base.RetrunToObjectPool();
            Debug.Log("DestroySelf", gameObject);
            Debug.LogFormat(gameObject, "isObjectPoolObj : {0}", _isObjectPoolObj);

            this.Publish(new RemoveItemInGameManagerCollectionCommand() { CollectionType = CollectionType.Character, Item = gameObject });

            if (_isObjectPoolObj)
            {
                StopMove();
                characterAutoAction.Reset();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
