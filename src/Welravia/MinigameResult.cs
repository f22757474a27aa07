/*
 * Outcome or stage of a minigame, with None meaning no result is set.
 */
namespace Welravia
{
    public enum MinigameResult
    {
        None,
        Success,
        Over,
        Finish,
        Prepare
    }
}
