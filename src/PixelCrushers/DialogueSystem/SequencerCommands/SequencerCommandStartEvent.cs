/*
 * Follows the same flow as StartConversation, but a found ConversationInfo goes out as a
 * StartEventCommand. Parameter 0 must name a conversation in the master database.
 * FindValidConversationCommand is then published with this command as Sender, and the
 * ConversationInfo set during that call decides whether anything starts. Stop runs on every path.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandStartEvent : MMSequencerCommand, IConversationTrigger
    {
        public ConversationInfo ConversationInfo { get; set; }

        public SequencerCommandStartEvent() : base() 
        {
            
        }


        public void Start()
        {
            Debug.Log("[StartEvent]");

            var eventName = this.GetParameter(0);
            Debug.Log("eventName : " + eventName);

            // 검증해 컨버세이션이 있는지 체크
            var conversation = DialogueManager.MasterDatabase.GetConversation(eventName);
            if (conversation == null)
            {
                Debug.LogError("Could not be found event : " + eventName);
                Stop();
                
                return;
            }

            // ConversationInfo is read right after this returns, so only a value assigned during
            // this Publish counts.
            Publish<FindValidConversationCommand>(new FindValidConversationCommand()
            {
                AvailableConversationList = eventName,
                Sender = this
            });

            if (this.ConversationInfo != null)
            {
                // ConversationInfo 화이트리스트 등록, 종료 시 타켓으로 전달
                Publish<StartEventCommand>(new StartEventCommand()
                {
                    ConversationInfo = ConversationInfo
                });
            }
            else
            {
                Debug.Log("No valid event");
            }

            Debug.Log("StartEvent - End");
            Stop();
        }
    }
}
