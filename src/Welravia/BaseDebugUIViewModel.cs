/*
 * A concrete debug view model that forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseDebugUIViewModel : BaseDebugUIViewModelBase
    {
        
        public BaseDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
