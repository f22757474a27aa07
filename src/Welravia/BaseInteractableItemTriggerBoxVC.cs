/*
 * Shows a trigger icon over an interactable item while the player stands in its trigger box, and
 * gives the icon an action that starts the item's conversation. Initialize subscribes once and
 * then refreshes the icon. Entry, exit, game-status changes and bark start or end all lead to
 * CheckAndSetTriggerIconActive or hide the icon directly. The icon shows only in Normal status,
 * with the player inside, no gossip running and a valid conversation found. HasValidEvent finds
 * that conversation by publishing a FindValidConversationCommand with this trigger as Sender, over
 * a cached list of six title prefixes. A chapter change, a data reset, the end of an event
 * conversation or a debug data change clears the lookup.
 */
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welravia
{
    public class BaseInteractableItemTriggerBoxVC : BaseInteractableItemTriggerBoxVCBase, IConversationTrigger
    {
        /// <summary>
        /// Fetched or added in Awake, so a BoxCollider2D is present after Awake.
        /// </summary>
        [HideInInspector]
        public BoxCollider2D boxCollider2D;
        public TriggerBoxOffsetInfo[] triggerBoxOffsetInfos;

        /// <summary>
        /// _trParent is the listener for gossip barks. _triggerIcon is the parent's child named
        /// TriggerIcon, and Awake expects it to carry a TriggerIconNewVC.
        /// </summary>
        Transform _trParent;
        Transform _triggerIcon;
        TriggerIconNewVC _triggerIconVC;
        /// <summary>
        /// Kept for the component's lifetime and passed to every StartGossipCommand, so all gossips
        /// from this item share one history object.
        /// </summary>
        BarkHistory _objectGossipBarkHistory = new BarkHistory(BarkOrder.Sequential);
        BarkHistory _gossipTouchBarkHistory = new BarkHistory(BarkOrder.Sequential);

        bool _isPlayerInTriggerBox;
        bool _isInitialized;
        /// <summary>
        /// True between OnBarkStart and OnBarkEnd when the bark began with the player inside; while
        /// it is set, CanShowTriggerIcon keeps the icon hidden.
        /// </summary>
        bool _isObjectGossiping;
        bool _isHasEventChecked;
        bool _isHasValidEventChecked;

        string _availableConversationList;

        /// <summary>
        /// Closure built by SetValidConversationAction around the conversation found at lookup
        /// time. Resets do not clear it; only the next successful lookup replaces it.
        /// </summary>
        UnityEngine.Events.UnityAction _actionValidConversation;

        BaseInteractableItemView _baseInteractableItemView;

        public ConversationInfo ConversationInfo { get; set; }

        public override void Awake()
        {
            base.Awake();
            View = transform.GetComponentInParent<BaseInteractableItemView>();
            if (View == null)
            {
                Debug.LogErrorFormat("Could not find BaseInteractableItemView in parent : {0}", transform.parent.name);
            }

            _baseInteractableItemView = View as BaseInteractableItemView;
            _trParent = transform.parent;
            // Find looks up a direct child named TriggerIcon under the parent, and the next line
            // assumes that child exists.
            _triggerIcon = transform.parent.Find("TriggerIcon");
            _triggerIconVC = _triggerIcon.GetComponent<TriggerIconNewVC>();
            boxCollider2D = transform.GetOrAddComponent<BoxCollider2D>();
        }

        /// <summary>
        /// Subscription happens only once, and only if HasEvent is true at that moment. The icon
        /// refresh runs on every call.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("Initialize", transform.parent.gameObject);
            Debug.Log("_isInitialized : " + _isInitialized, transform.parent.gameObject);
            if (_isInitialized == false)
            {
                SubscribeEvent();
                _isInitialized = true;
            }

            CheckAndSetTriggerIconActive();
        }

        void SubscribeEvent()
        {
            if (HasEvent() == false)
            {
                return;
            }

            _baseInteractableItemView.OnEvent<ChapterChangedEvent>()
                              .Subscribe(_ => ResetAtConversationConditionChanged())
                              .DisposeWith(_baseInteractableItemView);

            _baseInteractableItemView.OnEvent<ResetAllDataEvent>()
                              .Where(_ => _.State == EventState.Ready)
                              .Where(_ => _baseInteractableItemView.gameObject.activeSelf)
                              .Subscribe(_ => ResetAtConversationConditionChanged())
                              .DisposeWith(_baseInteractableItemView);

            // Returning to Normal re-evaluates the icon, while the next subscription hides it for
            // any other status. Both act only while the view is active and the player is inside.
            _baseInteractableItemView
                              .OnEvent<GameStatusChangedEvent>()
                              .Where(_ => _.Status == GameStatus.Normal)
                              .Where(_ => _baseInteractableItemView.gameObject.activeSelf)
                              .Where(_ => _isPlayerInTriggerBox)
                              .Subscribe(_ => CheckAndSetTriggerIconActive())
                              .DisposeWith(_baseInteractableItemView);

            _baseInteractableItemView
                              .OnEvent<GameStatusChangedEvent>()
                              .Where(_ => _.Status != GameStatus.Normal)
                              .Where(_ => _baseInteractableItemView.gameObject.activeSelf)
                              .Where(_ => _isPlayerInTriggerBox)
                              .Subscribe(_ => _triggerIconVC.SetTriggerIconActive(false))
                              .DisposeWith(_baseInteractableItemView);

            // Once an event conversation ends, the next check redoes the lookup, so the icon can
            // move on to a follow-up conversation.
            _baseInteractableItemView.OnEvent<ConversationEvent>()
                              .Where(_ => _.State == ConversationEventState.End)
                              .Where(_ => _baseInteractableItemView.gameObject.activeSelf && _.ConversationInfo.IsEvent())
                              .Subscribe(_ => ResetAtConversationConditionChanged())
                              .DisposeWith(_baseInteractableItemView);

            if (Debug.isDebugBuild)
            {
                // Debug builds only: the lookup is cleared and the icon is rechecked at once,
                // whereas the other resets wait for the next check.
                _baseInteractableItemView.OnEvent<DialogueDataChangedFromDebugEvent>()
                                  .Where(_ => _baseInteractableItemView.gameObject.activeSelf)
                                  .Subscribe(_ =>
                                  {
                                      ResetAtConversationConditionChanged();
                                      CheckAndSetTriggerIconActive();
                                  })
                                  .DisposeWith(_baseInteractableItemView);
            }
        }

        /// <summary>
        /// Clears the player flag and both caches, so the title list is rebuilt from the database
        /// on the next HasEvent. Unity's editor Reset message reaches this method even though it is
        /// private.
        /// </summary>
        void Reset()
        {
            Debug.Log("Reset", transform.parent.gameObject);
            _isPlayerInTriggerBox = false;
            _isHasEventChecked = false;
            ResetAtConversationConditionChanged();
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            Debug.Log("OnTriggerEnter2D", transform.parent.gameObject);
            Debug.LogFormat(transform.parent.gameObject, "Object : {0}, targetObject : {1}", transform.parent.name, col.transform.parent.name);

            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = true;
            }

            Debug.LogFormat(transform.parent.gameObject, "_isPlayerInTriggerBox : {0}, _isEventConditionUpdated : {1}", _isPlayerInTriggerBox, _isHasValidEventChecked);

            // Before Initialize, the player's entry is recorded but the icon is not touched.
            if (_isInitialized == false)
            {
                return;
            }

            CheckAndSetTriggerIconActive();
        }

        void OnTriggerExit2D(Collider2D col)
        {
            Debug.Log("OnTriggerExit2D", transform.parent.gameObject);
            Debug.LogFormat(transform.parent.gameObject, "Object : {0}, targetObject : {1}", transform.parent.name, col.transform.parent.name);

            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = false;
            }

            // Hides the icon on any collider exit, not just the player's; the player flag is
            // cleared only for the tagged collider.
            _triggerIconVC.SetTriggerIconActive(false);
        }

        public void CheckAndSetTriggerIconActive()
        {
            // CanShowTriggerIcon may just have run HasValidEvent, which already set up the icon;
            // SetupTriggerIcon is then called again with the same info and action.
            if (CanShowTriggerIcon() == true)
            {
                _triggerIconVC.SetupTriggerIcon(ConversationInfo, _actionValidConversation);
                _triggerIconVC.SetTriggerIconActive(true);
            }
            else
            {
                _triggerIconVC.SetTriggerIconActive(false);
            }
        }

        bool CanShowTriggerIcon()
        {
            Debug.Log("CanShowTriggerIcon", transform.parent.gameObject);
            // The && chain short-circuits, so the lookup command is published only when status is
            // Normal, the player is inside and no gossip is running.
            return MMTools.GameManager.GameStatus == GameStatus.Normal && _isPlayerInTriggerBox && _isObjectGossiping == false && HasValidEvent();
        }

        bool HasEvent()
        {
            Debug.Log("HasEvent", transform.parent.gameObject);
            Debug.Log("isHasEventChecked : " + _isHasEventChecked, transform.parent.gameObject);

            if (_isHasEventChecked == false)
            {
                _availableConversationList = GetAvailableEventList();

                _isHasEventChecked = true;
            }

            Debug.Log("availableEventList : " + _availableConversationList, transform.parent.gameObject);

            return string.IsNullOrEmpty(_availableConversationList) == false;
        }

        public bool HasValidEvent()
        {
            Debug.Log("HasValidEvent", transform.parent.gameObject);

            if (HasEvent() == true)
            {
                if (_isHasValidEventChecked == false)
                {
                    _baseInteractableItemView.Publish(new FindValidConversationCommand
                    {
                        AvailableConversationList = _availableConversationList,
                        Sender = this
                    });

                    // ConversationInfo is read right after Publish. When it is non-null, the start
                    // action and the icon are rebuilt for it; when it is null,
                    // _actionValidConversation keeps its previous closure.
                    if (ConversationInfo != null)
                    {
                        SetValidConversationAction(ConversationInfo);
                        _triggerIconVC.SetupTriggerIcon(ConversationInfo, _actionValidConversation);
                    }

                    // Set even when no conversation was found, so later checks return the cached
                    // null without publishing again until a reset.
                    _isHasValidEventChecked = true;
                }
            }
            else
            {
                // Clears any stale result so the icon stays hidden.
                ConversationInfo = null;
            }

            Debug.LogFormat(transform.parent.gameObject, "ValidEventName : {0}", ConversationInfo == null ? null : ConversationInfo.Name);

            return ConversationInfo != null;
        }

        void ResetAtConversationConditionChanged()
        {
            _isHasValidEventChecked = false;
            ConversationInfo = null;
        }

        /// <summary>
        /// Checks the prefixes in the fixed order Action, Minigame, Quest, Direction, GossipTouch,
        /// GossipTouchPlayer. For example, with Action/X and GossipTouch/X present it returns
        /// "Action/X,GossipTouch/X"; with none it returns an empty string, which makes HasEvent
        /// false.
        /// </summary>
        string GetAvailableEventList()
        {
            Debug.Log("GetAvailableEventList", transform.parent.gameObject);
            List<string> availableList = new List<string>();

            if (DialogueManager.MasterDatabase.GetConversation("Action/" + BaseInteractableItem.NameInUnity) != null)
            {
                availableList.Add("Action/" + BaseInteractableItem.NameInUnity);
            }

            if (DialogueManager.MasterDatabase.GetConversation("Minigame/" + BaseInteractableItem.NameInUnity) != null)
            {
                availableList.Add("Minigame/" + BaseInteractableItem.NameInUnity);
            }

            if (DialogueManager.MasterDatabase.GetConversation("Quest/" + BaseInteractableItem.NameInUnity) != null)
            {
                availableList.Add("Quest/" + BaseInteractableItem.NameInUnity);
            }

            if (DialogueManager.MasterDatabase.GetConversation("Direction/" + BaseInteractableItem.NameInUnity) != null)
            {
                availableList.Add("Direction/" + BaseInteractableItem.NameInUnity);
            }

            if (DialogueManager.MasterDatabase.GetConversation("GossipTouch/" + BaseInteractableItem.NameInUnity) != null)
            {
                availableList.Add("GossipTouch/" + BaseInteractableItem.NameInUnity);
            }

            if (DialogueManager.MasterDatabase.GetConversation("GossipTouchPlayer/" + BaseInteractableItem.NameInUnity) != null)
            {
                availableList.Add("GossipTouchPlayer/" + BaseInteractableItem.NameInUnity);
            }

            return string.Join(",", availableList.ToArray());
        }

        void SetValidConversationAction(ConversationInfo conversationInfo)
        {
            Debug.Log("SetValidEventAction", transform.parent.gameObject);
            Debug.LogFormat("eventName : " + conversationInfo.Name, transform.parent.gameObject);
            // Captures the parameter rather than the property, so a later reset of
            // ConversationInfo does not change which conversation the action starts.
            _actionValidConversation = () => StartConversation(conversationInfo);
        }

        /// <summary>
        /// Dispatches by type. GossipTouch becomes a bark from the player to this item's parent
        /// using the shared bark history, Action becomes a StartConversationCommand, and any other
        /// type becomes a StartEventCommand.
        /// </summary>
        void StartConversation(ConversationInfo conversationInfo)
        {
            Debug.Log("StartConversation : " + conversationInfo.Name, transform.parent.gameObject);
            if (conversationInfo.Type == ConversationType.GossipTouch)
            {
                _baseInteractableItemView.Publish(new StartGossipCommand
                {
                    conversationTitle = conversationInfo.Name,
                    speaker = MMTools.Player.transform,
                    listener = _trParent,
                    barkHistory = _objectGossipBarkHistory
                });
            }
            else if(conversationInfo.Type == ConversationType.Action)
            {
                _baseInteractableItemView.Publish(new StartConversationCommand
                {
                    ConversationInfo = conversationInfo
                });
            }
            else
            {
                _baseInteractableItemView.Publish(new StartEventCommand
                {
                    ConversationInfo = conversationInfo
                });
            }
        }

        /// <summary>
        /// Sets the gossip flag only when the player is inside, so barks that start while the
        /// player is away leave the icon alone.
        /// </summary>
        void OnBarkStart(Transform actor)
        {
            Debug.Log("OnBarkStart", transform.parent.gameObject);
            if (_isPlayerInTriggerBox)
            {
                _isObjectGossiping = true;
                CheckAndSetTriggerIconActive();
            }
        }

        void OnBarkEnd(Transform actor)
        {
            Debug.Log("OnBarkEnd", transform.parent.gameObject);
            // Rechecks only if the flag was set by OnBarkStart, so an end with no tracked start
            // does nothing.
            if (_isObjectGossiping)
            {
                _isObjectGossiping = false;
                CheckAndSetTriggerIconActive();
            }
        }
    }
}
