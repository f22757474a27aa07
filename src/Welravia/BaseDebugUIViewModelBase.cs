/*
 * Adds nothing to BaseUIViewModel; the constructor only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseDebugUIViewModelBase : BaseUIViewModel
    {
        
        public BaseDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
