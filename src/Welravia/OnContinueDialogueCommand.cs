/*
 * Carries no data, so the type alone identifies the command.
 */
namespace Welravia
{
    public struct OnContinueDialogueCommand
    {
    }
}
