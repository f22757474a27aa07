/*
 * A subclass of TouchMinigameUIViewModelBase with no members; the constructor only forwards the
 * aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class TouchMinigameUIViewModel : TouchMinigameUIViewModelBase
    {
        
        public TouchMinigameUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
