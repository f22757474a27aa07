/*
 * The concrete minigame UI view model, which only forwards the aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class MinigameUIViewModel : MinigameUIViewModelBase
    {
        
        public MinigameUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
