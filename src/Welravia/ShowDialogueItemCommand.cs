/*
 * A command struct naming a dialogue item, with a float duration.
 */
namespace Welravia
{
    public struct ShowDialogueItemCommand
    {
        public string dialogueItemName;
        public float duration;
    }
}
