namespace Welravia {
    public partial class SetupLevelSceneCommand : SetupLevelSceneCommandBase
    {
    }
}
