/*
 * A UI view model adding no members to BaseUIViewModel; the constructor only forwards the event
 * aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class TouchMinigameUIViewModelBase : BaseUIViewModel
    {
        
        public TouchMinigameUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
