/*
 * Conversation controller that gives each conversation manager a quest and a direction manager
 * child, stores the current ConversationInfo and routes its details to the child that matches its
 * type. Reset events from elsewhere, and the end of any conversation, clear the stored info, and a
 * full reset also resets both children.
 */
using UnityEngine;
using System;
using System.Linq;
using uFrame.IOC;
using uFrame.MVVM;
using UniRx;

namespace Welravia
{
    public class ConversationManagerController : ConversationManagerControllerBase
    {
        /// <summary>
        /// Injected so new conversation managers can create their child quest and direction view
        /// models.
        /// </summary>
        [Inject]
        public QuestManagerController questManagerController;
        [Inject]
        public DirectionManagerController directionManagerController;

        public override void Setup()
        {
            base.Setup();

            // All three subscriptions end when the injected ConversationManager view model is
            // disposed, so it must be injected before Setup runs.
            this.OnEvent<ResetAllEventDataCommand>().Subscribe(_ =>
			{
                ConversationManager.ExecuteResetAllConversationData();
            }).DisposeWith(ConversationManager);

            this.OnEvent<ResetEventDataCommand>().Subscribe(_ =>
			{
                ConversationManager.ExecuteResetConversationData();
            }).DisposeWith(ConversationManager);

            // Only the PostEnd state clears data, so the current info stays available for the
            // whole conversation.
            this.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.PostEnd).Subscribe(_ =>
			{
                ConversationManager.ExecuteResetConversationData();
            }).DisposeWith(ConversationManager);
        }

        public override void InitializeConversationManager(ConversationManagerViewModel ConversationManager)
        {
            base.InitializeConversationManager(ConversationManager);

            // The parameter hides the injected property of the same name, so these children go to
            // the view model being initialised.
            ConversationManager.QuestManager     = questManagerController.CreateQuestManager();
            ConversationManager.DirectionManager = directionManagerController.CreateDirectionManager();
        }

        public override void SetupConversationData(ConversationManagerViewModel conversationManager, ConversationInfo conversationInfo)
        {
            Debug.Log("[SetupEventData]");

            base.SetupConversationData(conversationManager, conversationInfo);

            conversationManager.CurConversationInfo = conversationInfo;

            // Other conversation types are only stored; no child manager is set up for them.
            if (conversationManager.CurConversationInfo.Type == ConversationType.Quest)
            {
                conversationManager.QuestManager.ExecuteSetupQuest(conversationManager.CurConversationInfo.EventDetailInfo);
            }
            else if (conversationManager.CurConversationInfo.Type == ConversationType.Direction)
            {
                conversationManager.DirectionManager.ExecuteSetupDirection(conversationManager.CurConversationInfo.EventDetailInfo);
            }
        }

        public override void ResetAllConversationData(ConversationManagerViewModel conversationManager)
        {
            base.ResetAllConversationData(conversationManager);

            Debug.Log("[ResetAllConverstaionData]");

            // The current info is cleared first, then quest and direction data are reset, in that
            // order.
            ResetConversationData(conversationManager);

            conversationManager.QuestManager.ExecuteResetQuest();
            conversationManager.DirectionManager.ExecuteResetDirection();
        }

        public override void ResetConversationData(ConversationManagerViewModel conversationManager)
        {
            base.ResetConversationData(conversationManager);

            Debug.Log("[ResetConversationData]");

            // A plain reset leaves quest and direction state as it is.
            conversationManager.CurConversationInfo = null;
        }
    }
}
