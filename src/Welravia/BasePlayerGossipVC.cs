/*
 * Decides whether the player's trigger icon should show and what tapping it starts.
 * HasConversation caches a comma-joined list of the conversation titles that exist for the
 * player's name. HasValidConversation publishes that list in a FindValidConversationCommand and
 * keeps whatever ConversationInfo holds afterwards, dropping gossip already heard this level.
 * SetValidConversationAction binds the icon click to a start command chosen by conversation type.
 * Two flags cache these checks; the subscribed events and the bark callbacks clear them so the
 * next CheckAndSetTriggerIconActive recomputes. Initialize must run after Awake, because its
 * subscriptions go through the view found there.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class BasePlayerGossipVC : BasePlayerGossipVCBase, IConversationTrigger
    {
        public ConversationInfo ConversationInfo { get; set; }

        private TriggerIconNewVC _triggerIconVC;
        /// <summary>
        /// Shared by every StartGossipCommand from this player, so the sequential bark position
        /// carries over between gossips.
        /// </summary>
        private BarkHistory _gossipBarkHistory = new BarkHistory(BarkOrder.Sequential);
        /// <summary>
        /// Start entry IDs of gossip conversations already heard; cleared when a level starts, and
        /// a gossip whose ID is listed here is rejected in HasValidConversation.
        /// </summary>
        private List<int> _usedGossipIDList = new List<int>();

        private bool _isInitialized;
        private bool _isGossiping;
        
        /// <summary>
        /// The first flag caches the database lookup in _availableConversationList and the second
        /// caches the valid-conversation query; Reset clears both,
        /// ResetAtConversationConditionChanged only the second.
        /// </summary>
        private bool _didCheckConversationExists;
        private bool _didCheckValidConversationExists;
        private string _availableConversationList;
        private UnityAction _validConversationAction;

        private BasePlayerView _basePlayerView;
        /// <summary>
        /// Set when a bark line is tagged with the player's name, so OnBarkEnd forces a fresh
        /// valid-conversation check.
        /// </summary>
        private bool _shouldCheckValidConverstaion;
        
		public override void Awake()
		{
			base.Awake();
			View = transform.GetComponent<BasePlayerView>();
            _basePlayerView = View as BasePlayerView;

			// Requires a child named TriggerIcon that has a TriggerIconNewVC; every icon call in
			// this class goes through it.
			_triggerIconVC = transform.Find("TriggerIcon").GetComponent<TriggerIconNewVC>();
		}
        #region Initialize, Setup
        public void Initialize()
        {
            // Subscriptions are made once even if Initialize is called repeatedly, but the icon is
            // re-evaluated on every call.
            if (!_isInitialized)
            {
                SubscribeEvent();
                _isInitialized = true;
            }
            
            CheckAndSetTriggerIconActive();
        }

		private void SubscribeEvent()
		{
			// Each subscription is disposed with the player view, so it lives as long as that
			// view; most handlers ignore events while the player object is inactive.
			_basePlayerView.OnEvent<ResetAllDataEvent>()
				.Where(_ => _basePlayerView.gameObject.activeSelf)
				.Where(a => a.State == EventState.Ready)
				.Subscribe(_ =>
				{
					Reset();
				})
				.DisposeWith(_basePlayerView);

			_basePlayerView.OnEvent<PlayerCharacterChangedEvent>()
				.Subscribe(_ => 
				{
					Reset();
				})
				.DisposeWith(_basePlayerView);

			// A new level makes every gossip available again; the cached validity flag is not
			// cleared here.
			_basePlayerView.OnEvent<LevelStartReadyEvent>()
				.Where(a => a.State == LevelStartReadyEventState.Start)
				.Subscribe(_ =>
				{
					_usedGossipIDList.Clear();
				})
				.DisposeWith(_basePlayerView);

			// Normal status re-evaluates the icon and any other status hides it, matching the
			// status test in CanShowTriggerIcon.
			_basePlayerView.OnEvent<GameStatusChangedEvent>()
				.Where(_ => _basePlayerView.gameObject.activeSelf)
				.Where(a => a.Status == GameStatus.Normal)
				.Subscribe(_ =>
				{
                    CheckAndSetTriggerIconActive();
				})
				.DisposeWith(_basePlayerView);

			_basePlayerView.OnEvent<GameStatusChangedEvent>()
				.Where(_ => _basePlayerView.gameObject.activeSelf)
				.Where(a => a.Status != GameStatus.Normal)
				.Subscribe(_ => 
				{
                    _triggerIconVC.SetTriggerIconActive(false);
				})
				.DisposeWith(_basePlayerView);

			// Only the end of a conversation for which IsEvent() holds drops the cached choice;
			// the icon itself is re-evaluated on the next check.
			_basePlayerView.OnEvent<ConversationEvent>()
				.Where(_ => _basePlayerView.gameObject.activeSelf)
				.Where(a => a.State == ConversationEventState.End)
				.Where(a => a.ConversationInfo.IsEvent())
				.Subscribe(_ =>
				{
					ResetAtConversationConditionChanged();
				})
				.DisposeWith(_basePlayerView);
				
			// In debug builds a DialogueDataChangedFromDebugEvent both clears the cached choice
			// and re-evaluates the icon at once.
			if (Debug.isDebugBuild)
			{
				_basePlayerView.OnEvent<DialogueDataChangedFromDebugEvent>()
					.Where(_ => _basePlayerView.gameObject.activeSelf)
					.Subscribe(_ =>
					{
						ResetAtConversationConditionChanged();

						CheckAndSetTriggerIconActive();
					})
					.DisposeWith(_basePlayerView);
			}
		}
        #endregion

        public void CheckAndSetTriggerIconActive()
        {
            if (CanShowTriggerIcon())
            {
                // The icon is rebound here because HasValidConversation only sets it up when it
                // runs a fresh query; a cached result still needs the current action attached.
                _triggerIconVC.SetupTriggerIcon(ConversationInfo, _validConversationAction);
                _triggerIconVC.SetTriggerIconActive(true);
            }
            else
            {
                _triggerIconVC.SetTriggerIconActive(false);
            }
        }

        public void Reset()
		{
			Debug.Log("Reset");

			// Also forces the title list to be rebuilt from the database on the next check, not
			// only the validity query.
			_didCheckConversationExists = false;
			
			ResetAtConversationConditionChanged();
		}
		
		/// <summary>
		/// Clears only the gossip flag; the cached conversation state is kept.
		/// </summary>
		public void ResetWhenReturnToObjectPool()
		{
			_isGossiping = false;
		}

        private bool CanShowTriggerIcon()
        {
            Debug.Log("CanShowTriggerIcon", gameObject);
            // Short-circuits, so the conversation queries run only when the game is in Normal
            // status and no gossip is playing.
            return MMTools.GameManager.GameStatus == GameStatus.Normal && !_isGossiping && HasValidConversation();
        }

        private bool HasConversation()
        {
            Debug.Log("HasConversation", gameObject);
            if (!_didCheckConversationExists)
            {
                _availableConversationList = GetAvailableConverastionList();

                _didCheckConversationExists = true;
            }
            
            Debug.Log($"availableEventList : {_availableConversationList}", transform.parent.gameObject);

            // A null list (actor missing) and an empty list (no titles) both mean no conversation.
            return (!string.IsNullOrEmpty(_availableConversationList));
        }

        private bool HasValidConversation()
		{
            Debug.Log("HasValidConversation", gameObject);
			if (HasConversation())
			{
                Debug.Log($"_didCheckValidConversationExists : {_didCheckValidConversationExists}");
				if (!_didCheckValidConversationExists)
				{
                    Debug.Log($"check valid event exists");
					// Runs once per cached state. Example: if only the Action and GossipTouch
					// titles exist, the list is "Action/<name>,GossipTouch/<name>".
					// ConversationInfo is read straight after, so only a value set on it during
					// this publish counts.
					_basePlayerView.Publish(new FindValidConversationCommand()
					{
						AvailableConversationList = _availableConversationList,
                        Sender = this
					});
					
					if (ConversationInfo != null)
					{
                        // A gossip whose start entry was already heard this level is discarded,
                        // and because the check is then marked done, the icon stays hidden until a
                        // level start or reset.
                        if (ConversationInfo.IsGossip() && _usedGossipIDList.Contains(ConversationInfo.StartDialogueEntryID))
                        {
                            ConversationInfo = null;
                        }
                        else
                        {
					        SetValidConversationAction(ConversationInfo);
                            _triggerIconVC.SetupTriggerIcon(ConversationInfo, _validConversationAction);
                        }
					}
					
					// Marked checked even when nothing was found, so a null result is also cached
					// until a reset.
					_didCheckValidConversationExists = true;
				}
			}
			else
			{
				// No titles means no conversation, whatever the validity flag says.
				ConversationInfo = null;
			}

            Debug.Log($"HasValidConversation :{ConversationInfo != null}");

			return ConversationInfo != null;
		}

        private void SetValidConversationAction(ConversationInfo conversationInfo)
		{
			Debug.Log("SetValidConversationAction");
            Debug.LogFormat("eventName : {0}", conversationInfo.Name);
            
            // The closure captures this ConversationInfo, so a later change to the property does
            // not change what a click starts.
            _validConversationAction = () => StartConversation(conversationInfo);
        }

        private void StartConversation(ConversationInfo conversationInfo)
		{
            Debug.Log($"ConversationName : {conversationInfo.Name}");

            // GossipTouch plays as a bark from this transform with no listener, Action goes
            // through StartConversationCommand, and every other type goes through
            // StartEventCommand.
            if (conversationInfo.Type == ConversationType.GossipTouch)
            {
				_basePlayerView.Publish(new StartGossipCommand()
				{
					conversationTitle = conversationInfo.Name,
                    speaker = this.transform,
                    listener = null,
                    barkHistory = _gossipBarkHistory
				});                
            }
            else if (conversationInfo.Type == ConversationType.Action)
            {
                _basePlayerView.Publish(new StartConversationCommand() { ConversationInfo = conversationInfo });
            }
			else
			{
                _basePlayerView.Publish(new StartEventCommand() { ConversationInfo = conversationInfo });
            }
		}

        private string GetAvailableConverastionList()
        {
            Debug.Log("GetAvailableConverastionList");

            List<string> availableConversationList = new List<string>();

            // Titles are built as category/player name; without an actor entry for that name the
            // method returns null, which HasConversation treats as no conversation.
            var actor = DialogueManager.MasterDatabase.GetActor(BasePlayer.NameInGame);
			if (actor == null)
			{
				Debug.LogWarning("Could not find this actor in dialogue database");
				return null;
			}

            //NOTE: Action
			var conversation = DialogueManager.MasterDatabase.GetConversation("Action/" + BasePlayer.NameInGame);
			if (conversation != null)
			{
                availableConversationList.Add("Action/" + BasePlayer.NameInGame);
			}
            
            //NOTE: minigame
            conversation = DialogueManager.MasterDatabase.GetConversation("Minigame/" + BasePlayer.NameInGame);
			if (conversation != null)
			{
                availableConversationList.Add("Minigame/" + BasePlayer.NameInGame);
			}
            
            //NOTE: Quest
			conversation = DialogueManager.MasterDatabase.GetConversation("Quest/" + BasePlayer.NameInGame);
			if (conversation != null)
			{
                availableConversationList.Add("Quest/" + BasePlayer.NameInGame);
			}

            //NOTE: Direction
			conversation = DialogueManager.MasterDatabase.GetConversation("Direction/" + BasePlayer.NameInGame);
			if (conversation != null)
			{
                availableConversationList.Add("Direction/" + BasePlayer.NameInGame);
			}
            
            //NOTE: Gossip
			conversation = DialogueManager.MasterDatabase.GetConversation("GossipTouch/" + BasePlayer.NameInGame);
			if (conversation != null)
			{
                availableConversationList.Add("GossipTouch/" + BasePlayer.NameInGame);
			}
            
            // Titles keep the order Action, Minigame, Quest, Direction, GossipTouch; an empty list
            // joins to an empty string.
            return string.Join(",", availableConversationList.ToArray());
        }

        /// <summary>
        /// Clears only the validity cache, not the title list, so the next check re-publishes the
        /// query with the same list.
        /// </summary>
        private void ResetAtConversationConditionChanged()
		{
			_didCheckValidConversationExists = false;
			this.ConversationInfo = null;
        }

        /// <summary>
        /// Receives the dialogue system's bark messages; the icon stays hidden for the whole bark.
        /// </summary>
        private void OnBarkStart(Transform actor)
        {
            _isGossiping = true;
            _triggerIconVC.SetTriggerIconActive(false);
        }
        
        /// <summary>
        /// A line whose entry tag contains the player's name counts as heard gossip, and the start
        /// ID of the current ConversationInfo is recorded, so ConversationInfo must be set here.
        /// </summary>
        private void OnBarkLine(Subtitle subtitle)
        {
            //NOTE : Gossip
            if (subtitle.entrytag.Contains(BasePlayer.NameInGame))
			{
                _shouldCheckValidConverstaion = true;
                _usedGossipIDList.Add(ConversationInfo.StartDialogueEntryID);
            }
        }

        private void OnBarkEnd(Transform actor)
        {
            _isGossiping = false;
            
            // Both branches re-evaluate the icon; heard gossip also clears the validity cache
            // first, so the used-ID filter is applied to a fresh query.
            if (_shouldCheckValidConverstaion)
            {
                _didCheckValidConversationExists = false;
                CheckAndSetTriggerIconActive();

                _shouldCheckValidConverstaion = false;
            }
            else
            {
                CheckAndSetTriggerIconActive();
            }
        }
	}
}
