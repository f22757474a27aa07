/*
 * Six conversation states, from Start to PostEnd, with implicit values 0 to 5.
 */
namespace Welravia
{
    public enum ConversationEventState
    {
        Start,
        Cancel,
        CompleteEvent,
        End,
        Save,
        PostEnd
    }
}
