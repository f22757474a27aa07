/*
 * Names the two phases, Start and End, of a level-start readiness event.
 */
namespace Welravia
{
    public enum LevelStartReadyEventState
    {
        Start,
        End
    }
}
