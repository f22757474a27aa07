
namespace Welravia {
    public partial class LevelSceneSetupEvent : LevelSceneSetupEventBase
    {
    }
}
