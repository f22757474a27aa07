
namespace Welravia {
    public partial class ChapterDirectionEndEvent : ChapterDirectionEndEventBase
    {
    }
}
