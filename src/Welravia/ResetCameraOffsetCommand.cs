/*
 * An empty struct; the command is its type alone, with no fields.
 */
namespace Welravia
{
    public struct ResetCameraOffsetCommand
    {
    }
}
