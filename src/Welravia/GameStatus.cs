/*
 * Eleven statuses, valued 0 (None) through 10 (Ending). GameManagerViewModelBase persists them as
 * these integers.
 */
namespace Welravia
{
    public enum GameStatus
    {
        None,
        MainMenu,
        LevelLoading,
        LevelLoaded,
        Normal,
        Event,
        EventEnd,
        Minigame,
        Popup,
        ChapterDirection,
        Ending
    }
}
