/*
 * Something that can start a conversation (trigger boxes, gossip, the StartConversation and
 * StartEvent sequencer commands): FindValidConversationCommand writes the first valid conversation
 * of the sender's list into ConversationInfo, or null when none is valid.
 */
namespace Welravia
{
    public interface IConversationTrigger
    {
        ConversationInfo ConversationInfo { get; set; }
    }
}
