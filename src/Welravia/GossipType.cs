/*
 * Two gossip kinds, with GossipTouch as 0 and GossipTouchPlayer as 1.
 */
namespace Welravia
{
    public enum GossipType
    {
        GossipTouch,
        GossipTouchPlayer
    }
}
