/*
 * Starts event conversations for a tile when the player's trigger box enters it. Initialize builds
 * the list of Quest, Tutorial and Direction conversations named after the tile once, and
 * subscribes to the view's events only if that list is non-empty. On each entry, HasValidEvent
 * publishes a FindValidConversationCommand with this trigger as Sender and then reads
 * ConversationInfo. A non-null result goes to StartConversation, which publishes a
 * StartEventCommand for event conversations. The lookup result stays cached until a chapter
 * change, a data reset, the end of an event conversation or a debug data change clears it; Reset
 * also clears the cached list and the player flag.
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
    public class BaseEventTileTriggerBoxVC : BaseEventTileTriggerBoxVCBase, IConversationTrigger
    {
        /// <summary>
        /// Set and cleared only by colliders tagged PlayerTriggerBox. The entry check reads this
        /// flag rather than the collider that just entered, so another collider entering while the
        /// player is inside also runs the check.
        /// </summary>
        bool _isPlayerInTriggerBox;
        bool _isInitialized;
        /// <summary>
        /// Comma-joined conversation titles from GetAvailableConversationList, cached once
        /// _isHasEventChecked is true; an empty string means the tile has none.
        /// </summary>
        string _availableConversationList;
        bool _isHasEventChecked;
        /// <summary>
        /// Guards the FindValidConversationCommand lookup so it is published once per condition
        /// change; ResetAtEventConditionChanged clears it.
        /// </summary>
        bool _isHasValidEventChecked;

        BaseEventTileView _baseEventTileView;

        /// <summary>
        /// Holds the lookup result, with null meaning no valid conversation. HasValidEvent reads it
        /// right after publishing the command, so its value at that moment decides the result.
        /// </summary>
        public ConversationInfo ConversationInfo { get; set; }

        public override void Awake()
        {
            base.Awake();
            // GetComponentInParent searches this GameObject first, then its ancestors. If nothing
            // is found only an error is logged, and _baseEventTileView stays null.
            View = transform.GetComponentInParent<BaseEventTileView>();
            if (View == null)
            {
                Debug.LogError(string.Format("Could not find BaseEventTileView in parent"));
            }

            _baseEventTileView = View as BaseEventTileView;
        }

        /// <summary>
        /// Subscribes at most once. If HasEvent is false on the first call, no subscriptions are
        /// made, and later calls do not retry because _isInitialized is already true.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("[Initialize]", transform.parent.gameObject);
            if (_isInitialized == false)
            {
                Debug.Log("_isInitialized == false", transform.parent.gameObject);
                SubscribeEvent();
                _isInitialized = true;
            }
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            Debug.Log("[OnTriggerEnter2D]", transform.parent.gameObject);
            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = true;
            }

            // Before Initialize the player flag is still tracked, so a player already inside is
            // remembered, but no conversation starts.
            if (_isInitialized == false)
            {
                return;
            }

            // Starts only in GameStatus.Normal. HasValidEvent is evaluated last, so the lookup
            // command is never published outside Normal play or when the player is absent.
            if (_isPlayerInTriggerBox && MMTools.GameManager.GameStatus == GameStatus.Normal && HasValidEvent())
            {
                StartConversation(ConversationInfo);
            }
        }

        void OnTriggerExit2D(Collider2D col)
        {
            Debug.Log("[OnTriggerExit2D]", transform.parent.gameObject);
            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = false;
            }
        }

        void SubscribeEvent()
        {
            if (HasEvent() == false)
            {
                return;
            }

            // DisposeWith ties each subscription's lifetime to the view rather than to this
            // component.
            _baseEventTileView.OnEvent<ChapterChangedEvent>()
                              .Subscribe(_ => ResetAtEventConditionChanged())
                              .DisposeWith(_baseEventTileView);

            // Resets only when the view's GameObject is active and the reset has reached the Ready
            // state.
            _baseEventTileView.OnEvent<ResetAllDataEvent>()
                              .Where(_ => _baseEventTileView.gameObject.activeSelf && _.State == EventState.Ready)
                              .Subscribe(_ => ResetAtEventConditionChanged())
                              .DisposeWith(_baseEventTileView);

            // Once an event conversation ends, the next entry reruns the lookup, so a follow-up
            // conversation can be found.
            _baseEventTileView.OnEvent<ConversationEvent>()
                              .Where(_ => _.State == ConversationEventState.End && _baseEventTileView.gameObject.activeSelf && _.ConversationInfo.IsEvent())
                              .Subscribe(_ => ResetAtEventConditionChanged())
                              .DisposeWith(_baseEventTileView);

            // Debug builds only: a DialogueDataChangedFromDebugEvent forces a fresh lookup.
            if (Debug.isDebugBuild)
            {
                _baseEventTileView.OnEvent<DialogueDataChangedFromDebugEvent>()
                                  .Where(_ => _baseEventTileView.gameObject.activeSelf)
                                  .Subscribe(_ => ResetAtEventConditionChanged())
                                  .DisposeWith(_baseEventTileView);
            }
        }

        /// <summary>
        /// Clears both caches and the player flag, so the next HasEvent re-reads the dialogue
        /// database. Unity also calls a method named Reset in the editor when the component is
        /// added or reset.
        /// </summary>
        public void Reset()
        {
            Debug.Log("[Reset]", transform.parent.gameObject);
            _isPlayerInTriggerBox = false;
            _isHasEventChecked = false;
            ResetAtEventConditionChanged();
        }

        /// <summary>
        /// Keeps the cached title list, so only the FindValidConversationCommand lookup is redone.
        /// </summary>
        void ResetAtEventConditionChanged()
        {
            _isHasValidEventChecked = false;
            ConversationInfo = null;
        }

        bool HasEvent()
        {
            Debug.Log("[HasEvent]", transform.parent.gameObject);
            if (_isHasEventChecked == false)
            {
                _availableConversationList = GetAvailableConversationList();
                Debug.Log("availableEventList : " + _availableConversationList);
                _isHasEventChecked = true;
            }

            Debug.Log(_isHasEventChecked.ToString());

            // An empty joined string, meaning no matching conversations, makes this false.
            return string.IsNullOrEmpty(_availableConversationList) == false;
        }

        bool HasValidEvent()
        {
            Debug.Log("[HasValidEvent]", transform.parent.gameObject);
            Debug.Log("isHasValidEventChecked : " + _isHasValidEventChecked);

            if (HasEvent() == true)
            {
                // Published only once per condition change. On later calls ConversationInfo keeps
                // the earlier result, even when that result is null.
                if (_isHasValidEventChecked == false)
                {
                    _baseEventTileView.Publish(new FindValidConversationCommand
                    {
                        AvailableConversationList = _availableConversationList,
                        Sender = this
                    });

                    _isHasValidEventChecked = true;
                }
            }
            else
            {
                Debug.Log("No HasEvent");
                // Clears any stale result so the method returns false.
                ConversationInfo = null;
            }

            Debug.LogFormat(transform.parent.gameObject, "ValidEventName : {0}", ConversationInfo == null ? null : ConversationInfo.Name);

            return ConversationInfo != null;
        }

        /// <summary>
        /// Checks the prefixes in the fixed order Quest, Tutorial, Direction. For example, with
        /// Quest/X and Direction/X in the database it returns "Quest/X,Direction/X"; with none it
        /// returns an empty string.
        /// </summary>
        string GetAvailableConversationList()
        {
            List<string> availableList = new List<string>();

            if (DialogueManager.MasterDatabase.GetConversation("Quest/" + BaseEventTile.NameInUnity) != null)
            {
                availableList.Add("Quest/" + BaseEventTile.NameInUnity);
            }

            if (DialogueManager.MasterDatabase.GetConversation("Tutorial/" + BaseEventTile.NameInUnity) != null)
            {
                availableList.Add("Tutorial/" + BaseEventTile.NameInUnity);
            }

            if (DialogueManager.MasterDatabase.GetConversation("Direction/" + BaseEventTile.NameInUnity) != null)
            {
                availableList.Add("Direction/" + BaseEventTile.NameInUnity);
            }

            return string.Join(",", availableList.ToArray());
        }

        void StartConversation(ConversationInfo conversationInfo)
        {
            Debug.Log("[StartConversation]", transform.parent.gameObject);
            Debug.Log("conversationTitle : " + conversationInfo.Name, transform.parent.gameObject);

            // Non-event conversations are ignored here, and nothing is published for them.
            if (conversationInfo.IsEvent())
            {
                _baseEventTileView.Publish(new StartEventCommand
                {
                    ConversationInfo = conversationInfo
                });
            }

        }
    }
}
