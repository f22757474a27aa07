/*
 * Names the two phases, Start and End, of a level-end readiness event.
 */
namespace Welravia
{
    public enum LevelEndReadyEventState
    {
        Start,
        End
    }
}
