
namespace Welravia {
    public partial class GameEndReadyEvent : GameEndReadyEventBase
    {
    }
}
