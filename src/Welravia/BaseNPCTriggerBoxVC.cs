/*
 * Decides whether an NPC's interaction icon is shown while the player's trigger box overlaps this
 * one, and what touching the icon starts. On first use it builds a comma-separated list of this
 * NPC's Action, Minigame, Quest, Direction and GossipTouch conversation titles. It then publishes
 * a FindValidConversationCommand carrying that list and itself as Sender, and reads
 * ConversationInfo afterwards. Both results are cached behind flags that Reset and subscribed
 * events clear. The icon's action turns the player toward the NPC and publishes a gossip,
 * conversation or event command depending on the conversation type. Bark start and end callbacks
 * hide the icon during a touch gossip.
 */
using UnityEngine;
using UnityEngine.UI;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using System;

namespace Welravia
{
    public class BaseNPCTriggerBoxVC : BaseNPCTriggerBoxVCBase, IConversationTrigger
    {
        public TriggerBoxOffsetInfo[]   triggerBoxOffsetInfos;

        [HideInInspector]
        public BoxCollider2D            boxCollider2D;
        TriggerIconNewVC                _triggerIconVC;

        bool                            _isPlayerInTriggerBox;
        bool                            _isInitialized;
        /// <summary>
        /// True while a touch gossip bark runs with the player inside; CanShowTriggerIcon returns
        /// false while it is set.
        /// </summary>
        bool                            _isTouchGossiping;
        bool                            _didCheckConversationExists;
        bool                            _didCheckValidConversationExists;
        /// <summary>
        /// Null when the NPC's actor is missing, empty when no titles exist, otherwise titles
        /// joined by commas.
        /// </summary>
        string                          _availableConversationList;

        /// <summary>
        /// Resets do not clear this action; the next non-null lookup replaces it.
        /// </summary>
        UnityEngine.Events.UnityAction  _validConversationAction;

        BaseNPCView                     _baseNPCView;
        /// <summary>
        /// This class only ever sets it to null. It reads it right after publishing a
        /// FindValidConversationCommand with itself as Sender, and null means no valid
        /// conversation.
        /// </summary>
        public ConversationInfo ConversationInfo { get; set; }


        
        /// <summary>
        /// Sent with every touch gossip from this box.
        /// </summary>
        BarkHistory _gossipTouchBarkHistory = new BarkHistory(BarkOrder.HighestPriority);

        public override void Awake()
        {
            base.Awake();

            View        = transform.GetComponentInParent<BaseNPCView>();
            _baseNPCView = View as BaseNPCView;

            // Expects a sibling named "TriggerIcon" under the same parent.
            var ui      = transform.parent.Find("TriggerIcon");
            _triggerIconVC = ui.GetComponent<TriggerIconNewVC>();

            boxCollider2D = transform.GetOrAddComponent<BoxCollider2D>();
        }

        public void Initialize()
        {
            Debug.Log("Initialize", transform.parent.gameObject);

            // Repeated calls subscribe only once, but every call re-evaluates the icon.
            if ( _isInitialized == false)
            {
                Debug.Log("_isInitialized == false", transform.parent.gameObject);

                SubscribeEvent();

                _isInitialized = true;
            }

            CheckAndSetTriggerIconActive();
        }

        void SubscribeEvent()
        {
            _baseNPCView.OnEvent<ChapterChangedEvent>()
                .Subscribe(_ => ResetAtConversationConditionChanged())
                .DisposeWith(_baseNPCView);

            // Unlike the other subscriptions, a player character change also rebuilds the
            // conversation list, not just the validity result.
            _baseNPCView.OnEvent<PlayerCharacterChangedEvent>()
                .Subscribe(_ =>
                {
                    _didCheckConversationExists = false;
                    ResetAtConversationConditionChanged();
                })
                .DisposeWith(_baseNPCView);

            _baseNPCView.OnEvent<ResetAllDataEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.State == EventState.Ready)
                .Subscribe(_ => ResetAtConversationConditionChanged())
                .DisposeWith(_baseNPCView);

            // Returning to Normal re-evaluates the icon only while the player is inside.
            _baseNPCView.OnEvent<GameStatusChangedEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.Status == GameStatus.Normal)
                .Where(_ => _isPlayerInTriggerBox)
                .Subscribe(_ => CheckAndSetTriggerIconActive())
                .DisposeWith(_baseNPCView);

            // Any other status hides the icon while the player is inside.
            _baseNPCView.OnEvent<GameStatusChangedEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.Status != GameStatus.Normal)
                .Where(_ => _isPlayerInTriggerBox)
                .Subscribe(_ => _triggerIconVC.SetTriggerIconActive(false))
                .DisposeWith(_baseNPCView);

            _baseNPCView.OnEvent<ConversationEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Where(a => a.State == ConversationEventState.End)
                .Where(a => a.ConversationInfo.IsEvent())
                .Subscribe(_ => ResetAtConversationConditionChanged())
                .DisposeWith(_baseNPCView);

            // Debug builds also reset the cache on debug dialogue edits and re-evaluate the icon
            // straight away.
            if (UnityEngine.Debug.isDebugBuild)
            {
                _baseNPCView.OnEvent<DialogueDataChangedFromDebugEvent>()
                .Where(_ => _baseNPCView.gameObject.activeSelf)
                .Subscribe(_=> 
                        {
                            ResetAtConversationConditionChanged();
                            CheckAndSetTriggerIconActive();
                        })
                .DisposeWith(_baseNPCView);
            }
        }

        public void Reset()
        {
            Debug.Log("Reset");

            // Clears touch gossip state, presence, both caches and ConversationInfo.
            _isTouchGossiping = false;

            _isPlayerInTriggerBox        = false;
            _didCheckConversationExists = false;
            ResetAtConversationConditionChanged();
        }
            
        void OnTriggerEnter2D(Collider2D col)
        {
            Debug.Log("OnTriggerEnter2D", transform.parent.gameObject);
            Debug.LogFormat(transform.parent.gameObject, "Object : {0}, ColliderObject : {1}", transform.parent.name, col.transform.parent.name);

            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = true;
            }

            Debug.LogFormat("_isPlayerInTriggerBox : {0}, _isHasValidEventChecked : {1}", _isPlayerInTriggerBox, _didCheckValidConversationExists);

            // Presence is tracked before this check, so Initialize can show the icon for a player
            // already inside.
            if (_isInitialized == false)
                return;

            CheckAndSetTriggerIconActive();                   
        }

        void OnTriggerExit2D(Collider2D col)
        {
            Debug.Log("OnTriggerExit2D", transform.parent.gameObject);
            Debug.LogFormat(transform.parent.gameObject, "Object : {0}, ColliderObject : {1}", transform.parent.name, col.transform.parent.name);

            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = false;
            }

            // Runs for any collider leaving, not only the player's; a later enter or status event
            // can show the icon again.
            _triggerIconVC.SetTriggerIconActive(false);    
        }

        public void CheckAndSetTriggerIconActive()
        {
            if (CanShowTriggerIcon() == true)
            {
                // Setup runs on every show, so the icon gets the current ConversationInfo and
                // action.
                _triggerIconVC.SetupTriggerIcon(ConversationInfo, _validConversationAction);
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

            // HasValidConversation comes last, so the lookup and publish run only when the player
            // is inside in Normal status and no touch gossip is running.
            if (_isPlayerInTriggerBox == true && MMTools.GameManager.GameStatus == GameStatus.Normal && _isTouchGossiping == false && HasValidConversation() == true)
            {
                Debug.Log("return true", transform.parent.gameObject);

                return true;
            }

            Debug.Log("return false", transform.parent.gameObject);

            return false;
        }

        bool HasConversation()
        {
            Debug.Log("HasConversation", transform.parent.gameObject);

            // The list is built once and kept until Reset or a player character change.
            if (_didCheckConversationExists == false)
            {
                _availableConversationList = GetAvailableConverastionList();

                _didCheckConversationExists = true;
            }

            Debug.Log("availableEventList : " + _availableConversationList, transform.parent.gameObject);

            return string.IsNullOrEmpty(_availableConversationList) == false;
        }

        public bool HasValidConversation()
        {
            Debug.Log("HasValidConversation", transform.parent.gameObject);

            if (HasConversation() == true)
            {
                if (_didCheckValidConversationExists == false)
                {
                    // The command carries the title list and this object as Sender.
                    _baseNPCView.Publish(new FindValidConversationCommand
                    {
                        AvailableConversationList = _availableConversationList,
                        Sender = this
                    });

                    // If ConversationInfo is still null, no action is built and the icon is left
                    // as it was.
                    if( ConversationInfo != null)
                    {
                        SetValidConversationAction(ConversationInfo);
                        _triggerIconVC.SetupTriggerIcon(ConversationInfo, _validConversationAction);
                    }
                    

                    // Marked done even when nothing was found, so the command is not published
                    // again until a reset clears the flag.
                    _didCheckValidConversationExists = true;
                }
            }
            else
            {
                // With no titles the result is cleared, but the checked flag is left untouched.
                ConversationInfo = null;
            }

            Debug.LogFormat(transform.parent.gameObject, "ValidEventName : {0}", ConversationInfo == null ? null : ConversationInfo.Name);

            return ConversationInfo != null;
        }

        void ResetAtConversationConditionChanged()
        {
            _didCheckValidConversationExists = false;
            ConversationInfo = null;
        }

        string GetAvailableConverastionList()
        {
            Debug.Log("GetAvailableConverastionList");

            List<string> availableEventNameList = new List<string>();

            // Without an actor entry the method returns null, which HasConversation treats as no
            // conversations.
            var actor      = DialogueManager.MasterDatabase.GetActor(BaseNPC.NameInUnity);
            if (actor == null)
            {
                Debug.LogWarning("Could not find this actor in dialogue database");
                return null;
            }

            // Titles are checked in a fixed order. If only "Action/Baker" and "Quest/Baker" exist,
            // the result is "Action/Baker,Quest/Baker".
            if ( DialogueManager.MasterDatabase.GetConversation("Action/" + BaseNPC.NameInUnity) != null)
            {
                availableEventNameList.Add("Action/" + BaseNPC.NameInUnity);
            }

            if ( DialogueManager.MasterDatabase.GetConversation("Minigame/" + BaseNPC.NameInUnity) != null)
            {
                availableEventNameList.Add("Minigame/" + BaseNPC.NameInUnity);
            }

            if( DialogueManager.MasterDatabase.GetConversation("Quest/" + BaseNPC.NameInUnity) != null)
            {
                availableEventNameList.Add("Quest/" + BaseNPC.NameInUnity);
            }    

            if ( DialogueManager.MasterDatabase.GetConversation("Direction/" + BaseNPC.NameInUnity) != null)
            {
                availableEventNameList.Add("Direction/" + BaseNPC.NameInUnity);
            }

            if ( DialogueManager.MasterDatabase.GetConversation("GossipTouch/" + BaseNPC.NameInUnity) != null)
            {
                availableEventNameList.Add("GossipTouch/" + BaseNPC.NameInUnity);
            }

            // With no matches this joins an empty array into an empty string.
            return string.Join(",", availableEventNameList.ToArray());
        }

        void SetValidConversationAction(ConversationInfo conversationInfo)
        {
            Debug.Log("SetValidConversationAction");
            Debug.LogFormat("eventName : {0}", conversationInfo.Name);

            // The lambda captures the parameter, so clearing ConversationInfo later does not
            // change what a touch starts. The player's LookAt coroutine runs on this component.
            _validConversationAction = () => {
                StartCoroutine( MMTools.Player.LookAt(transform) );
                StartConversation(conversationInfo);
            };
        }

        void StartConversation(ConversationInfo conversationInfo)
        {
            Debug.Log("ConversationName : " + conversationInfo.Name);

            // GossipTouch uses a bark gossip with this box's history instead of a full
            // conversation.
            if(conversationInfo.Type == ConversationType.GossipTouch)
            {
                _baseNPCView.Publish(new StartGossipCommand {
                    conversationTitle = conversationInfo.Name,
                    speaker = transform.parent,
                    barkHistory = _gossipTouchBarkHistory
                });
            }
            else if (conversationInfo.Type == ConversationType.Action)
            {
                _baseNPCView.Publish(new StartConversationCommand {
                    ConversationInfo = conversationInfo
                });
            }
            else
            {
                // Every type other than GossipTouch and Action, such as Minigame, Quest or
                // Direction, is published as an event.
                _baseNPCView.Publish(new StartEventCommand {
                    ConversationInfo = conversationInfo
                });
            }
        }              

        void OnBarkStart(Transform actor)
        {
            Debug.Log("OnBarkStart");

            // A bark only counts as a touch gossip while the player is inside; the NPC turns to
            // the player and the icon is hidden.
            if( _isPlayerInTriggerBox == true)
            {
                _isTouchGossiping = true;

                StartCoroutine( _baseNPCView.LookAt(MMTools.Player.transform) );

                CheckAndSetTriggerIconActive();
            }
        }

        void OnBarkEnd(Transform actor)
        {
            Debug.Log("OnBarkEnd");

            // The flag is cleared only if OnBarkStart set it, and then the icon is re-evaluated so
            // it can reappear.
            if( _isTouchGossiping == true)
            {
                _isTouchGossiping = false;

                CheckAndSetTriggerIconActive();
            }
        }
    }
}
