/*
 * Adds nothing to BasePopupUIViewModel; the constructor only passes the event aggregator along.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseStoryReviewUIViewModelBase : BasePopupUIViewModel
    {
        
        public BaseStoryReviewUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
