/*
 * Connects the game's command bus to the Dialogue System: it picks a startable conversation from a
 * comma-separated list of names, starts event conversations, plain conversations and barks, and
 * registers CheckEventCondition with Lua so dialogue entries can test quest and direction
 * progress. FindValidConversationCommandHandler writes its choice onto the command's sender, and a
 * later StartEventCommand carrying that ConversationInfo leads to StartEvent. StartEvent hands the
 * info to conversationManager, switches the game status to Event and then calls StartConverstaion.
 * Every start path calls conversationManager.ExecuteSetupConversationData before the Dialogue
 * System conversation begins.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.Serialization;
using UniRx;
using PixelCrushers.DialogueSystem;

using Welravia;

namespace Welravia
{
    public class ConversationService : ConversationServiceBase
    {
        /// <summary>
        /// Injected by name; only StartGossipCommandHandler reads it, to allow barks only while the
        /// game status is Normal.
        /// </summary>
        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel gameManager;

        /// <summary>
        /// Supplies the quest and direction managers that CheckEventCondition consults, and
        /// receives setup data before each conversation starts.
        /// </summary>
        [uFrame.IOC.Inject("ConversationManager")]
        public ConversationManagerViewModel conversationManager;

        /// <summary>
        /// Scratch object that each CheckEventCondition call re-parses with Setup, so its contents
        /// reflect only the most recent eventFullName.
        /// </summary>
        EventDetailInfo _tmpEventDetailInfo = new EventDetailInfo();
		
        private void OnEnable()
        {
            // Type.GetMethod(string) finds only public methods, so CheckEventCondition must stay
            // public and keep this name for Lua to reach it; the binding lives only while the
            // component is enabled.
            Lua.RegisterFunction("CheckEventCondition", this, typeof(ConversationService).GetMethod("CheckEventCondition"));
        }

        private void OnDisable()
        {
            // Removes the binding so Lua conditions stop calling into this component once it is
            // disabled.
            Lua.UnregisterFunction("CheckEventCondition");
        }

        public override void Setup()
        {
            base.Setup();
            // Each subscription is disposed with the service, so handlers stop when the service is
            // torn down.
            this.OnEvent<StartEventCommand>().Subscribe(StartEventCommandHandler).DisposeWith(this);
            // The struct's fields are unpacked and passed one by one to the bark handler.
            this.OnEvent<StartGossipCommand>().Subscribe(a => StartGossipCommandHandler(a.conversationTitle, a.speaker, a.listener, a.barkHistory)).DisposeWith(this);
            this.OnEvent<StartConversationCommand>().Subscribe(a => StartConversationCommandHandler(a.ConversationInfo)).DisposeWith(this);
        }

        protected override void Start()
        {
            base.Start();
            // Lets exceptions raised while running Lua, including ones thrown from
            // CheckEventCondition, propagate instead of being suppressed by the Dialogue System.
            DialogueManager.AllowLuaExceptions = true;
        }

        /// <summary>
        /// Builds a ConversationInfo for each name in order and keeps the first whose type is
        /// Action, Minigame, Quest, Direction, GossipTouch or GossipTouchPlayer and whose
        /// ConversationModel has a valid entry; list order therefore sets priority. For "A,B,C",
        /// where A has another type and B has no valid entry, C is chosen if its model is valid,
        /// otherwise nothing is chosen.
        /// </summary>
        public override void FindValidConversationCommandHandler(FindValidConversationCommand data)
        {
            base.FindValidConversationCommandHandler(data);
            Debug.Log("---- FindValidConversationCommandHandler ----");
            Debug.Log("availableEventList : " + data.AvailableConversationList);
            // Split does not trim, so a name written with a space after a comma keeps that space.
            string[] availableEvents = data.AvailableConversationList.Split(',');
            // Cleared first so the sender holds null, not an earlier result, when no candidate
            // qualifies.
            data.Sender.ConversationInfo = null;
            for (int i = 0; i < availableEvents.Length; i++)
            {
                ConversationInfo conversationInfo = new ConversationInfo(availableEvents[i]);
                Debug.LogFormat("Event : {0}, Type : {1}", availableEvents[i], conversationInfo.Type);
                if (conversationInfo.Type == ConversationType.Action ||
                    conversationInfo.Type == ConversationType.Minigame ||
                    conversationInfo.Type == ConversationType.Quest ||
                    conversationInfo.Type == ConversationType.Direction ||
                    conversationInfo.Type == ConversationType.GossipTouch ||
                    conversationInfo.Type == ConversationType.GossipTouchPlayer)
                {
                    // The model is built from the master database; a candidate without a valid
                    // entry is skipped and the search continues with the next name.
                    var conversationModel = new ConversationModel(DialogueManager.MasterDatabase, availableEvents[i]);
					if(!conversationModel.HasValidEntry){
						continue;	
					}
                    Debug.LogFormat("{0} : {1}", i, availableEvents[i]);
                    Debug.Log("pcResponses.length : " + conversationModel.FirstState.pcResponses.Length);
                    Debug.Log("npcResponses.length : " + conversationModel.FirstState.npcResponses.Length);
                    DialogueEntry firstEvent = null;

                    // The start entry is the destination of the first player response when one
                    // exists, otherwise that of the first NPC response.
                    if (conversationModel.FirstState.pcResponses.Length > 0)
                    {
                        firstEvent = conversationModel.FirstState.pcResponses[0].destinationEntry;
                    }
                    else if (conversationModel.FirstState.npcResponses.Length > 0)
                    {
                        firstEvent = conversationModel.FirstState.npcResponses[0].destinationEntry;
                    }
                    // StartConverstaion later passes this id to DialogueManager.StartConversation,
                    // so the conversation begins at this entry rather than at its root.
                    conversationInfo.StartDialogueEntryID = firstEvent.id;
                    if (conversationInfo.Type == ConversationType.Quest ||
                    conversationInfo.Type == ConversationType.Direction || 
                    conversationInfo.Type == ConversationType.Minigame)
                    {
                        // Only Quest, Direction and Minigame conversations get EventDetailInfo,
                        // parsed from the chosen entry's Title; StartEvent reads EventType from
                        // it.
                        conversationInfo.EventDetailInfo = new EventDetailInfo(firstEvent.Title);
                    }
                    Debug.Log("eventInfo.StartDialogueEntryID : " + conversationInfo.StartDialogueEntryID);
                    data.Sender.ConversationInfo = conversationInfo;
                    // First match wins; later names are not examined.
                    break;
                }
            }
        }

        /// <summary>
        /// A command without ConversationInfo is logged as an error and starts nothing.
        /// </summary>
        void StartEventCommandHandler(StartEventCommand command)
        {
            ConversationInfo eventInfoContainer = command.ConversationInfo;
            if (eventInfoContainer == null)
            {
                Debug.LogError("eventInfoContainer is null");
                return;
            }
            Debug.Log("eventInfo.StartDialogueEntryID : " + eventInfoContainer.StartDialogueEntryID);
            StartEvent(eventInfoContainer);
        }

        /// <summary>
        /// Returns true in two cases. For a Quest event, the Lua variable CurQuestMainName must
        /// equal its MainName (QuestService writes it). Then, while a quest or direction is
        /// running, the running event must have the same EventNum and be Active, the requested
        /// entry must be Unassigned, and earlier entries must pass CheckPrecedingEvent. With no
        /// event running, only entry 1 of an Unassigned event passes. Example: running quest event
        /// 3, entry 1 Success, entry 2 Unassigned, Linear order; checking entry 2 of event 3
        /// returns true.
        /// </summary>
        public bool CheckEventCondition(string eventFullName)
        {
            Debug.Log("eventFullName : " + eventFullName);
            _tmpEventDetailInfo.Setup(eventFullName);
            bool isOnEvent = false;
            // Types other than Quest and Direction leave isOnEvent false and so fall through to
            // the entry-1 check below.
            if (_tmpEventDetailInfo.EventType == EventType.Quest)
            {
                isOnEvent = conversationManager.QuestManager.IsOnQuest;
            }
            else if (_tmpEventDetailInfo.EventType == EventType.Direction)
            {
                isOnEvent = conversationManager.DirectionManager.IsOnDirection;
            }
            Debug.Log("isOnEvent : " + isOnEvent);
            // The quest-name check does not depend on isOnEvent, so a quest entry from another
            // quest is rejected even when no event is running.
            if (_tmpEventDetailInfo.EventType == EventType.Quest)
            {
                var curQuestMainName = DialogueLua.GetVariable("CurQuestMainName").AsString;
                if (!string.Equals(curQuestMainName, _tmpEventDetailInfo.MainName))
                {
                    Debug.LogFormat("{0} != {1}", curQuestMainName, _tmpEventDetailInfo.MainName);
                    return false;
                }
            }

            if (isOnEvent)
            {
                Debug.Log("on event");
                EventDetailInfo currentEventDetailInfo = null;
                // isOnEvent can be true only for Quest or Direction, so this else branch always
                // means a direction.
                if (_tmpEventDetailInfo.EventType == EventType.Quest)
                {
                    currentEventDetailInfo = conversationManager.QuestManager.CurQuestInfo;
                }
                else
                {
                    currentEventDetailInfo = conversationManager.DirectionManager.CurDirectionInfo;
                }
                // && short-circuits, so CheckPrecedingEvent and its logging run only when the
                // first three conditions already hold.
                if (currentEventDetailInfo.EventNum == _tmpEventDetailInfo.EventNum &&
                    currentEventDetailInfo.GetEventState() == QuestState.Active &&
                    currentEventDetailInfo.GetEventEntryState(_tmpEventDetailInfo.EntryNum) == QuestState.Unassigned &&
                    CheckPrecedingEvent(_tmpEventDetailInfo))
                {
                    Debug.Log("condition is true");
                    return true;
                }
            }
            else
            {
                // Outside an event, only an event's first entry (entries are numbered from 1) can
                // open it.
                if (_tmpEventDetailInfo.EntryNum == 1)
                {
                    Debug.Log("first entry");
                    if (_tmpEventDetailInfo.GetEventState() == QuestState.Unassigned)
                    {
                        Debug.Log("condition is true");
                        return true;
                    }
                }
            }
            Debug.Log("condition is false");
            return false;
        }

        /// <summary>
        /// Linear requires every entry from 1 to EntryNum - 1 to be Success; Optional accepts any
        /// order; any other progress type logs an error and fails. Example: Linear with EntryNum 3
        /// checks entries 1 and 2, and an Active entry 2 gives false; with EntryNum 1 the loop does
        /// not run and the result is true.
        /// </summary>
        bool CheckPrecedingEvent(EventDetailInfo eventDetailInfo)
        {
            Debug.Log("[CheckPrecedingEvent]");
            Debug.LogFormat("EventNum : {0}, EntryNum : {1}, Type : {2}", eventDetailInfo.EventNum, eventDetailInfo.EntryNum, eventDetailInfo.EventProgressType);
            if (eventDetailInfo.EventProgressType == EventProgressType.Linear)
            {
                for (int i = 1; i < eventDetailInfo.EntryNum; i++)
                {
                    if (eventDetailInfo.GetEventEntryState(i) != QuestState.Success)
                    {
                        Debug.LogFormat("Entry_{0}_State : {1}", i, eventDetailInfo.GetEventEntryState(i).ToString());
                        return false;
                    }
                }
            }
            else if (eventDetailInfo.EventProgressType == EventProgressType.Optional)
            {
                return true;
            }
            else
            {
                Debug.LogError("Should not occur!!. please check if quest type is null");
                return false;
            }
            Debug.Log("CheckPrecedingEvent - true");
            return true;
        }

        /// <summary>
        /// Unlike StartEvent, this path sets up the conversation data but publishes no game status
        /// change.
        /// </summary>
        void StartConversationCommandHandler(ConversationInfo conversationInfo)
        {
            conversationManager.ExecuteSetupConversationData(conversationInfo);
            StartConverstaion(conversationInfo);
        }

        void StartGossipCommandHandler(string eventName, Transform speaker, Transform listener, BarkHistory barkHistory)
        {
            Debug.Log("[StartGossip] " + eventName);
            // Outside Normal status the bark is dropped, not queued.
            if (gameManager.GameStatus == GameStatus.Normal)
            {
                DialogueManager.Bark(eventName, speaker, listener, barkHistory);
            }
        }

        /// <summary>
        /// The status command takes its event type from conversationManager.CurConversationInfo
        /// after the setup call, not from the argument, so the setup call must come first.
        /// </summary>
        void StartEvent(ConversationInfo conversationInfo)
        {
            Debug.Log("StartEvent");
            Debug.LogFormat("Name : {0}, StartDialogueEntryID : {1} ", conversationInfo.Name, conversationInfo.StartDialogueEntryID);
            conversationManager.ExecuteSetupConversationData(conversationInfo);
            this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.Event, NextEventType = conversationManager.CurConversationInfo.EventDetailInfo.EventType });
            Debug.Log("[StartDialogueEntryID] " + conversationInfo.StartDialogueEntryID);
            StartConverstaion(conversationInfo);
        }

        /// <summary>
        /// Looks up the conversation by name in the master database, resolves its actor and
        /// conversant names to scene objects through MMTools, and starts the conversation at
        /// StartDialogueEntryID.
        /// </summary>
        void StartConverstaion(ConversationInfo conversationInfo)
        {
            Debug.Log("[StartConversation] " + conversationInfo.Name);
            Debug.Log("conversationInfo.StartDialogueEntryID : " + conversationInfo.StartDialogueEntryID);
            var masterDatabase = DialogueManager.MasterDatabase;
            var conversation = masterDatabase.GetConversation(conversationInfo.Name);
            var actorName = masterDatabase.GetActor(conversation.ActorID).Name;
            var conversantName = masterDatabase.GetActor(conversation.ConversantID).Name;

            GameObject actor = MMTools.GetObject(MMTools.GetObjectType(actorName), actorName);
            GameObject conversant = MMTools.GetObject(MMTools.GetObjectType(conversantName), conversantName);
            Debug.LogFormat("title : {0}, actorName : {1}, conversantName : {2}", conversation?.Title, actor != null ? actor.transform.name : null, conversant != null ? conversant.transform.name : null);
            Debug.Log("conversationInfo.StartDialogueEntryID : " + conversationInfo.StartDialogueEntryID);
            // A participant with no matching scene object is passed as a null transform rather
            // than stopping the start.
            DialogueManager.StartConversation(conversation.Title, actor != null ? actor.transform : null, conversant != null ? conversant.transform : null, conversationInfo.StartDialogueEntryID);
        }
    }

    /// <summary>
    /// Carries the arguments for a bark; the Setup subscription unpacks them and passes them
    /// unchanged to DialogueManager.Bark.
    /// </summary>
    public struct StartGossipCommand
    {
        public string conversationTitle;
        public Transform speaker;
        public Transform listener;
        public BarkHistory barkHistory;

        public StartGossipCommand(string conversationTitle, Transform speaker, Transform listener, BarkHistory barkHistory)
        {
            this.conversationTitle = conversationTitle;
            this.speaker = speaker;
            this.listener = listener;
            this.barkHistory = barkHistory;
        }
    }
}
