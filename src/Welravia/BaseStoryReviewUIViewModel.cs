/*
 * Concrete story review UI view model; it forwards the aggregator and adds no members.
 */
namespace Welravia
{
    public class BaseStoryReviewUIViewModel : BaseStoryReviewUIViewModelBase
    {
        public BaseStoryReviewUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}
