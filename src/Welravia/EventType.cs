/*
 * Four event kinds, None first at 0, then quest, direction and minigame.
 */
namespace Welravia
{
    public enum EventType
    {
        None,
        Quest,
        Direction,
        Minigame
    }
}
