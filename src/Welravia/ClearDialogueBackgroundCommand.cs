/*
 * An empty struct command whose type alone tells handlers what to do.
 */
namespace Welravia
{
    public struct ClearDialogueBackgroundCommand
    {
    }
}
