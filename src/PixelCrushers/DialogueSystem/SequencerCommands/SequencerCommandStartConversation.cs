/*
 * Starts a conversation picked by a validation step. The name in parameter 0 must exist in the
 * master database. After that, FindValidConversationCommand is published with this command as
 * Sender, and this command's ConversationInfo is read straight afterwards. Only a value assigned
 * to it during that Publish call leads to a StartConversationCommand; otherwise nothing starts,
 * and every path ends with Stop.
 */
using Welravia;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    [AddComponentMenu("")] // Use wizard instead
    public class SequencerCommandStartConversation : MMSequencerCommand, IConversationTrigger
    {
        public ConversationInfo ConversationInfo { get; set; }

        public SequencerCommandStartConversation() : base() 
        {
            
        }


        public void Start()
        {
            Debug.Log("StartConversation");

            var eventName = this.GetParameter(0);
            
            // 검증해 컨버세이션이 있는지 체크
            var conversation = DialogueManager.MasterDatabase.GetConversation(eventName);
            // An unknown name logs an error and ends without publishing anything.
            if (conversation == null)
            {
                Debug.LogError("Could not be found event : " + eventName);
                Stop();
                
                return;
            }
            
            // 유효한 컨버세이션 찾기 시스템
            Publish<FindValidConversationCommand>(new FindValidConversationCommand()
            {
                AvailableConversationList = eventName,
                Sender = this
            });
            
            if (this.ConversationInfo != null)
            {
                // 유효한 컨버세이션 실행
                Publish<StartConversationCommand>(new StartConversationCommand()
                {
                    ConversationInfo = ConversationInfo
                });
            }
            else
            {
                Debug.Log("No valid event");
            }
            
            Debug.Log("StartConversation - End");
            Stop();
        }
    }
}
