/*
 * Two event states, ready or completed, with integer values 0 and 1.
 */
namespace Welravia
{
    public enum EventState
    {
        Ready,
        Completed
    }
}
