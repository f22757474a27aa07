/*
 * Shows an NPC's name label while the player's trigger box overlaps this one, and starts that
 * NPC's automatic gossip on entry when a conversation titled "GossipAuto/" plus the NPC's name
 * exists in the dialogue database and has a valid entry. Existence and validity are each looked up
 * once and cached in flag pairs. Reset (run on enable) clears both caches, while chapter changes,
 * data resets, finished event conversations and debug dialogue edits clear only the validity
 * cache. Initialize must run before trigger entries do more than record player presence. It
 * subscribes to events once and caches the name canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using PixelCrushers.DialogueSystem;
using TMPro;
using PixelCrushers;

namespace Welravia
{
    public class BaseNPCAutoGossipTriggerBoxVC : BaseNPCAutoGossipTriggerBoxVCBase
    {
        /// <summary>
        /// Parent transform cached in Awake and sent as the speaker of every auto gossip command.
        /// </summary>
        Transform    _trParent;

        /// <summary>
        /// Title found by HasAutoGossipConversation, or null when none exists; the validity check
        /// and StartAutoGossip both read it.
        /// </summary>
        string       _autoGossipEventName;
        bool         _isPlayerInTriggerBox;
        bool         _isInitialized;
        bool         _hasVaildAutoGossipEvent;
        bool         _hasAutoGossipEvent;
        /// <summary>
        /// Guards the database lookup; only Reset clears it, so the existence result survives
        /// chapter and status changes.
        /// </summary>
        bool         _isHasAutoGossipEventChecked;
        /// <summary>
        /// Guards the entry validity check; Reset and every subscribed condition-change event clear
        /// it.
        /// </summary>
        bool         _isHasValidAutoGossipEventChecked;


        Canvas      _canvasNameUI;

        BaseNPCView _baseNPCView;

        /// <summary>
        /// The same history object goes with every StartGossipCommand this box publishes.
        /// </summary>
        BarkHistory _autoGossipBarkHistory = new BarkHistory(BarkOrder.HighestPriority);

        public override void Awake()
        {
            base.Awake();

            // Searches this object and its ancestors; the cast below must yield a BaseNPCView for
            // the name and gossip code to work.
            View = GetComponentInParent<BaseObjectView>();

            if (View == null)
            {
                Debug.LogError("Could not find BaseObjectView in parent");
            }

            _baseNPCView = View as BaseNPCView;
            _trParent    = transform.parent;
        }

        private void OnEnable()
        {
            // Re-enabling clears player presence and both cached checks, so the conversation is
            // looked up again next time.
            Reset();
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            Debug.Log("[OnTriggerEnter2D]", transform.parent.gameObject);

            // Presence is recorded before the initialization check, so a later Initialize can show
            // the name for a player already inside.
            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = true;
            }

            if( _isInitialized == false)
            {
                return;
            }

            // Outside Normal status an entry neither shows the name nor starts gossip.
            if( col.CompareTag("PlayerTriggerBox") && MMTools.GameManager.GameStatus == GameStatus.Normal)
            {
                CheckAndShowName();

                if( HasValidAutoGossipConversation() == true)
                {
                    StartAutoGossip();
                }
            }
        }

        void OnTriggerExit2D(Collider2D col)
        {
            Debug.Log("[OnTriggerExit2D]", transform.parent.gameObject);

            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = false;
                // This path also runs before Initialize, because it touches only the text and not
                // the canvas.
                _baseNPCView.textName.enabled = false;
            }
        }

        public void Initialize()
        {
            Debug.Log("[Initialize]", transform.parent.gameObject);

            // Initialize may be called repeatedly; only the first call subscribes and fetches the
            // canvas, and every call re-checks the name.
            if ( _isInitialized == false)
            {
                Debug.Log("_isInitialized == false");

                SubscribeEvent();

                _canvasNameUI = _baseNPCView.nameUI.GetComponent<Canvas>();

                _isInitialized = true;
            }

            CheckAndShowName();
        }

        public void Reset()
        {
            _isPlayerInTriggerBox   = false;
            _isHasAutoGossipEventChecked = false;

            ResetAtEventConditionChanged();
        }

        void ResetAtEventConditionChanged()
        {
            _isHasValidAutoGossipEventChecked   = false;
        }

        private void CheckAndShowName()
        {
            // Both conditions are needed, so a status change back to Normal shows the name only if
            // the player is still inside.
            if (_isPlayerInTriggerBox && MMTools.GameManager.GameStatus == GameStatus.Normal)
            {
                _baseNPCView.textName.enabled = true;

                _canvasNameUI.sortingLayerName = "InGameUI";

                // Invoke uses the method's name and fires after 4 seconds. Each entry schedules
                // its own call, so two entries 3 seconds apart restore Default 1 second after the
                // second one.
                Invoke("ChangeSoringLayerToDefault", 4);
            }
            else
            {
                _baseNPCView.textName.enabled = false;
            }
        }

        void ChangeSoringLayerToDefault()
        {
            _canvasNameUI.sortingLayerName = "Default";
        }

        bool HasAutoGossipConversation()
        {
            Debug.Log("[HasAutoGossipConversation]", transform.parent.gameObject);

            if (_isHasAutoGossipEventChecked == false)
            {
                // For an NPC named Baker the title is "GossipAuto/Baker".
                var eventName = "GossipAuto/" + BaseNPC.NameInUnity;

                Debug.Log("eventName : " + eventName);

                // This only proves the title exists; whether any entry's conditions currently pass
                // is checked separately.
                _hasAutoGossipEvent = DialogueManager.MasterDatabase.GetConversation(eventName) != null;

                if( _hasAutoGossipEvent == true)
                {
                    _autoGossipEventName = eventName;
                }
                else
                {
                    _autoGossipEventName = null;
                }

                // 증명 끝
                _isHasAutoGossipEventChecked = true;
            }

            Debug.Log("HasAutoGossipEvent : " + _hasAutoGossipEvent);

            return _hasAutoGossipEvent;
        }

        bool HasValidAutoGossipConversation()
        {
            Debug.Log("[HasValidAutoGossipConversation]", transform.parent.gameObject);

            if (HasAutoGossipConversation() == true)
            {
                if( _isHasValidAutoGossipEventChecked == false)
                {
                    // Validity depends on the current dialogue conditions, so this result is
                    // cached only until a condition-change event resets the flag.
                    _hasVaildAutoGossipEvent = DialogueManager.ConversationHasValidEntry(_autoGossipEventName);
                    _isHasValidAutoGossipEventChecked = true;
                }
            }
            else
            {
                // Without a conversation this reports false without setting the checked flag.
                _hasVaildAutoGossipEvent = false;
            }

            Debug.Log("HasValidAutoGossipEvent : " + _hasVaildAutoGossipEvent);

            return _hasVaildAutoGossipEvent;
        }

        private void StartAutoGossip()
        {
            Debug.LogFormat("[StartAutoGossip]", transform.parent.gameObject);

            // Uses the cached title, so it relies on HasValidAutoGossipConversation having just
            // returned true.
            _baseNPCView.Publish(new StartGossipCommand {
                conversationTitle = _autoGossipEventName
                , speaker = _trParent
                , barkHistory = _autoGossipBarkHistory
            });
        }

        private void SubscribeEvent()
        {
            // A chapter change clears only the validity cache; the existence result stays.
            _baseNPCView.OnEvent<ChapterChangedEvent>()
                .Subscribe(_ => ResetAtEventConditionChanged())
                .DisposeWith(_baseNPCView);

            // Ignored while the view's object is inactive or the reset is not in its Ready state.
            _baseNPCView.OnEvent<ResetAllDataEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.State == EventState.Ready)
                .Subscribe(_ => ResetAtEventConditionChanged())
                .DisposeWith(_baseNPCView);

            // Only the end of a conversation whose info reports IsEvent forces validity to be
            // checked again.
            _baseNPCView.OnEvent<ConversationEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.State == ConversationEventState.End)
                .Where(a => a.ConversationInfo.IsEvent())
                .Subscribe(_ => ResetAtEventConditionChanged())
                .DisposeWith(_baseNPCView);

            // 미니게임이나 이벤트면 닉네임 감추기
            _baseNPCView.OnEvent<GameStatusChangedEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.Status == GameStatus.Event || a.Status == GameStatus.Minigame)
                .Subscribe(_ => _baseNPCView.textName.enabled = false)
                .DisposeWith(_baseNPCView);

            // 그 외엔 다시 보여주기
            _baseNPCView.OnEvent<GameStatusChangedEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.Status == GameStatus.Normal)
                .Subscribe(_ => CheckAndShowName())
                .DisposeWith(_baseNPCView);

            // Debug builds also re-check validity when dialogue data is changed through the debug
            // event.
            if (Debug.isDebugBuild)
            {
                _baseNPCView.OnEvent<DialogueDataChangedFromDebugEvent>()
                    .Where(_ => _baseNPCView.gameObject.activeSelf)
                    .Subscribe(_ => ResetAtEventConditionChanged())
                    .DisposeWith(_baseNPCView);
            }
        }
    }
}
