/*
 * Names the two directions a UI depth change can take: Push or Pop.
 */
namespace Welravia
{
    public enum UIDepthChangeType
    {
        Push,
        Pop
    }
}
