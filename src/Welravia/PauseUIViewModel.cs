/*
 * The concrete pause UI view model, which only forwards the aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class PauseUIViewModel : PauseUIViewModelBase
    {
        
        public PauseUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
