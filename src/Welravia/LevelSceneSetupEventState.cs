/*
 * Names four phases of level scene setup: start, end, instantiating and instantiated.
 */
namespace Welravia
{
    public enum LevelSceneSetupEventState
    {
        SetupStart,
        SetupEnd,
        Instantiating,
        Instantiated
    }
}
