/*
 * An enum with a single member, End, which is zero and so the default.
 */
namespace Welravia
{
    public enum SceneSetupEventState
    {
        End
    }
}
