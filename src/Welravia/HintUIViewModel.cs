/*
 * The concrete hint view model; it only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class HintUIViewModel : HintUIViewModelBase
    {
        
        public HintUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
