using uFrame.Attributes;

namespace Welravia {
    public partial class GameEndReadyEvent : GameEndReadyEventBase
    {
    }
}
