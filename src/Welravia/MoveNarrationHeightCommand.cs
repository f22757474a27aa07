/*
 * Command struct carrying a single height value for the narration.
 */
namespace Welravia
{
    public struct MoveNarrationHeightCommand
    {
        public float height;
    }
}
