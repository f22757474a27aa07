/*
 * Two kinds of dialogue data, actor or event, stored as integers 0 and 1.
 */
namespace Welravia
{
    public enum DialogueDataType
    {
        Actor,
        Event
    }
}
