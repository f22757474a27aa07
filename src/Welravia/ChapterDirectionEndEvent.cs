using uFrame.Attributes;

namespace Welravia {
    public partial class ChapterDirectionEndEvent : ChapterDirectionEndEventBase
    {
    }
}
