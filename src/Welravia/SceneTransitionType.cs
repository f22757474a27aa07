namespace Welravia
{
    // ResourceManager clears caches with >= against SceneChange, World and Game, so each transition
    // follows the tier it clears.
    public enum SceneTransitionType
    {
        None,
        SceneChange,
        LevelToLevel,
        World,
        WorldToWorld,
        Game,
        MenuToLevel,
        LevelToMenu,
        LevelToEnding
    }
}
