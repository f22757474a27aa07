using uFrame.Attributes;

namespace Welravia {
    public partial class LevelSceneSetupEvent : LevelSceneSetupEventBase
    {
    }
}
