/*
 * An empty command struct; it carries no data beyond its type.
 */
namespace Welravia
{
    public struct StepDialogueBackgroundCommand
    {
    }
}
