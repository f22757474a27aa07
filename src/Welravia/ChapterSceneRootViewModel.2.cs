using UniRx;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;

namespace Welravia
{
    public class ChapterSceneRootViewModel : ChapterSceneRootViewModelBase
    {
        public ChapterSceneRootViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
