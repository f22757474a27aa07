/*
 * Keeps the quest manager view model's current quest and entry in step with quest conversations,
 * Dialogue System quest state and Lua variables. CompleteEvent marks the current entry Success and
 * records the completed quest's names. It also tracks the completed quest with the highest
 * QuestOrder, unlocks the events named in UnlockEventList once the quest reports itself completed
 * and is not an ending event, and publishes an end analytics event. Cancel resets the current
 * entry, and sometimes the whole quest. PostEnd either keeps an unfinished quest at entry 0 or
 * drops a completed one, and refresh adopts only an Active quest.
 */
using System;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class QuestManagerController : QuestManagerControllerBase
    {
        public QuestManagerController () { }

        public override void Setup () {
            base.Setup ();
			
            // Subscriptions live as long as the QuestManager view model. A completed reset of the
            // Dialogue System data clears the current quest.
            OnEvent<ResetDSDataEvent>().Where(a => a.State == EventState.Completed).Subscribe(_ =>
            {
                OnResetGameData();
            }).DisposeWith(ConversationManager.QuestManager);
            
            // Only Quest conversations are routed here, and each conversation state (Cancel,
            // CompleteEvent, PostEnd) gets its own subscription.
            OnEvent<ConversationEvent>()
                .Where(a => a.State == ConversationEventState.Cancel)
                .Where(a => a.ConversationType == ConversationType.Quest)
                .Subscribe(_ =>
                {
                    OnQuestCancel();
                })
                .DisposeWith(ConversationManager.QuestManager);
            
            OnEvent<ConversationEvent>()
                .Where(a => a.State == ConversationEventState.CompleteEvent)
                .Where(a => a.ConversationType == ConversationType.Quest)
                .Subscribe(_ =>
                {
                    ConversationManager.QuestManager.ExecuteCompleteQuest();
                })
                .DisposeWith(ConversationManager.QuestManager);
            
            OnEvent<ConversationEvent>()
                .Where(a => a.State == ConversationEventState.PostEnd)
                .Where(a => a.ConversationType == ConversationType.Quest)
                .Subscribe(_ =>
                {
                    OnQuestPostEnd();
                })
                .DisposeWith(ConversationManager.QuestManager);
            
            OnEvent<RefreshQuestCommand>().Subscribe(a =>
            {
                ConversationManager.QuestManager.ExecuteRefreshQuest(a.Argument);
            }).DisposeWith(ConversationManager.QuestManager);
        }

        public override void CancelQuest (QuestManagerViewModel questManager) {
            base.CancelQuest (questManager);
            
            // The quest is read from ConversationManager.QuestManager rather than from the
            // questManager parameter, and it must be non-null. The QuestLog calls address the
            // quest by its MainName.
            var curQuestInfo = ConversationManager.QuestManager.CurQuestInfo;
            
            QuestLog.SetQuestEntryState(curQuestInfo.MainName, curQuestInfo.EntryNum, QuestState.Unassigned);
            if (curQuestInfo.GetCompletedEntryCount() <= 1) // 완료된 Entry가 없으면 (curQuestInfo.EntryNum가 0이 된다) QuestState자체도 Unassigned로 만든다.
            {
                QuestLog.SetQuestState(curQuestInfo.MainName, QuestState.Unassigned);
                
                questManager.CurQuestInfo = null;
            }
        }

        public override void InitializeQuestManager(QuestManagerViewModel questManager)
        {
            base.InitializeQuestManager(questManager);

            // InitializeQuestManager must run before any analytics publish, because the publish
            // helpers reuse these two event objects instead of creating new ones.
            _questStartTime = DateTime.Now;
            _questEndTime = DateTime.Now;
            _analyticsQuestStartEvent = new AnalyticsQuestStartEvent();
            _analyticsQuestEndEvent = new AnalyticsQuestEndEvent();
        }

        DateTime _questStartTime;
        DateTime _questEndTime;
        AnalyticsQuestStartEvent _analyticsQuestStartEvent;
        AnalyticsQuestEndEvent _analyticsQuestEndEvent;

        public override void SetupQuest (QuestManagerViewModel questManager, EventDetailInfo questInfo) {
            base.SetupQuest (questManager, questInfo);
            
            UnityEngine.Debug.Log("SetupQuest");
            
            // A null questInfo logs an error and leaves CurQuestInfo as it was.
            if (questInfo == null)
            {
                Debug.LogError("questInfo is null");
                return;
            }
            
            UnityEngine.Debug.LogFormat("eventNum : {0}, entryNum : {1}", questInfo.EventNum, questInfo.EntryNum);
            
            // Unlike SetupDirection, the incoming info always replaces the held one, whatever its
            // entry number.
            questManager.CurQuestInfo = questInfo;
            questManager.CurQuestInfo.SetEventEntryState(questInfo.EntryNum, QuestState.Active, true);
        }

        public override void CompleteQuest (QuestManagerViewModel questManager) {
            base.CompleteQuest (questManager);

            UnityEngine.Debug.Log("CompleteQuest");
            
            var questDetailInfo = questManager.CurQuestInfo;
            // The entry is marked Success before IsCompleted is checked below, so finishing the
            // last entry counts toward completion in this same call.
            questDetailInfo.SetEventEntryState(questDetailInfo.EntryNum, QuestState.Success, true);
            
            UnityEngine.Debug.LogFormat("entryNum : {0}, entrySize : {1}", questDetailInfo.EntryNum, questDetailInfo.EntrySize);
            
            SetDSVariable(questDetailInfo);

            // An ending event unlocks nothing, even when it is completed.
            if (questDetailInfo.IsCompleted() && !questDetailInfo.IsEndingEvent())
                UnlockNextQuest(questDetailInfo);

            // The end analytics event is sent only for a completed quest, with the quest's
            // MainName as its EventID.
            if (questManager.CurQuestInfo.IsCompleted())
            {
                PublishQuestEndAnalyticsEvent(questManager.CurQuestInfo.MainName);   
            }
        }

        /// <summary>
        /// Records the completed quest's names and keeps LastCompletedQuestMainNameByStoryOrder
        /// pointing at the completed quest with the highest QuestOrder.
        /// </summary>
        void SetDSVariable( EventDetailInfo questDetailInfo )
        {
            DialogueLua.SetVariable("LastCompletedQuestMainName", questDetailInfo.MainName);
            DialogueLua.SetVariable("LastCompletedQuestFullName", questDetailInfo.FullName);

            var result = questDetailInfo.GetField("QuestOrder");
            int curQuestOrder = result.AsInt;
            
            result = DialogueLua.GetVariable("LastCompletedQuestMainNameByStoryOrder");
            string lastCompletedQuestMainNameByStoryOrder = result.AsString;
            // With no stored name yet (empty, null or nil), the current quest becomes the
            // story-order marker without any comparison.
            if (MMTools.IsNullOrEmptyOrNil(lastCompletedQuestMainNameByStoryOrder))
            {
                DialogueLua.SetVariable("LastCompletedQuestMainNameByStoryOrder" , questDetailInfo.MainName);
            }
            else
            {
                // The stored quest's QuestOrder is read from the Dialogue System quest table,
                // using the stored name.
                var lastCompletedQuesrOrder = DialogueLua.GetQuestField(lastCompletedQuestMainNameByStoryOrder, "QuestOrder").AsInt;

                UnityEngine.Debug.LogFormat("curQuestOrder : {0}, lastCompletedQuestOrderByStoryOrder : {1}", curQuestOrder, lastCompletedQuesrOrder );

                // Only a strictly higher order replaces the marker. With a stored order of 5,
                // completing a quest with order 3 or 5 keeps the marker and order 7 replaces it,
                // so replaying an earlier quest never moves the marker back.
                if (curQuestOrder > lastCompletedQuesrOrder)
                {
                    DialogueLua.SetVariable("LastCompletedQuestMainNameByStoryOrder" , questDetailInfo.MainName);
                }
            }
        }

        public override void ResetQuest (QuestManagerViewModel questManager) {
            base.ResetQuest (questManager);
            questManager.CurQuestInfo = null;
        }

        public override void RefreshQuest (QuestManagerViewModel questManager, EventDetailInfo questDetailInfo) {
            base.RefreshQuest (questManager, questDetailInfo);
            
            questManager.ExecuteResetQuest();
    
            if (questDetailInfo != null && questDetailInfo.GetEventState() == QuestState.Active)
            {
                questManager.CurQuestInfo = questDetailInfo;
                questManager.CurQuestInfo.SetEntryNum(0);
            }
        }

        void UnlockNextQuest(EventDetailInfo eventDetailInfo)
        {
            var result = eventDetailInfo.GetField("UnlockEventList");
            string unlockEventList = result.AsString;
            
            UnityEngine.Debug.Log("unlockEventList : " + unlockEventList);

            // An empty list is logged and the method returns without unlocking anything.
            if (string.IsNullOrEmpty(unlockEventList))
            {
                UnityEngine.Debug.Log("uinlcokEventList is null or empty");

                return;
            }
            
            // Names are used exactly as split by comma, with no trimming: "A,B" sets
            // IsEventUnlocked on quests A and B, while "A, B" yields " B" with its leading space.
            string[] eventNames = unlockEventList.Split(',');
            for (int i = 0; i < eventNames.Length; i++)
            {
                DialogueLua.SetQuestField(eventNames[i], "IsEventUnlocked", true);
            }
        }
        
        /// <summary>
        /// Runs only from the ResetDSDataEvent subscription in Setup.
        /// </summary>
        void OnResetGameData()
        {
            ConversationManager.QuestManager.ExecuteResetQuest();
        }

        private void OnQuestCancel()
        {
            ConversationManager.QuestManager.ExecuteCancelQuest();
        }
        
        private void OnQuestPostEnd()
        {
            // After its conversation ends, an unfinished quest is kept at entry 0 and a completed
            // one is dropped. CurQuestInfo must be non-null here.
            if (!ConversationManager.QuestManager.CurQuestInfo.IsCompleted())
            {
                ConversationManager.QuestManager.CurQuestInfo.SetEntryNum(0);
            }
            else
            {
                ConversationManager.QuestManager.CurQuestInfo = null;
            }
        }

        /// <summary>
        /// Both publish helpers overwrite EventID on one shared event object and publish that same
        /// instance each time.
        /// </summary>
        void PublishQuestStartAnalyticsEvent(string questFullName)
        {
            _analyticsQuestStartEvent.EventID = questFullName;
            Publish(_analyticsQuestStartEvent);
        }

        void PublishQuestEndAnalyticsEvent(string questFullName)
        {
            _analyticsQuestEndEvent.EventID = questFullName;
            Publish(_analyticsQuestEndEvent);
        }
    }
}
