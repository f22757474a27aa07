/*
 * A subclass of StoryReviewUIViewModelBase with no members; the constructor only forwards the
 * aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class StoryReviewUIViewModel : StoryReviewUIViewModelBase
    {
        
        public StoryReviewUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
