/*
 * Splits a conversation title shaped like type/trigger into fields and checks whether its type's
 * name is an event or a gossip name.
 */
namespace Welravia
{
    using System;

    public class ConversationInfo : ConversationInfoBase
    {
        public ConversationInfo(string conversationTitle)
        {
            // A title with no slash throws IndexOutOfRangeException, and text after a second slash
            // is dropped.
            var subString = conversationTitle.Split('/');
            this.Type = MMTools.ConvertStringToEnum<ConversationType>(subString[0]);
            this.Trigger = subString[1];
            this.Name = Type.ToString() + "/" + Trigger;
        }

        public bool IsEvent()
        {
            return Enum.IsDefined(typeof(EventType), Type.ToString());
        }

        public bool IsGossip()
        {
            return Enum.IsDefined(typeof(GossipType), Type.ToString());
        }
    }
}
