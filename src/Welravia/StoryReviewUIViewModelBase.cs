/*
 * A view model adding no members to BaseStoryReviewUIViewModel; the constructor only forwards the
 * aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class StoryReviewUIViewModelBase : BaseStoryReviewUIViewModel
    {
        
        public StoryReviewUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
