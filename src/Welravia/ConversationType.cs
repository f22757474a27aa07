/*
 * Names seven conversation kinds, and their order sets each member's integer value.
 */
namespace Welravia
{
    public enum ConversationType
    {
        Action,
        Minigame,
        Quest,
        Direction,
        Tutorial,
        GossipTouch,
        GossipTouchPlayer
    }
}
