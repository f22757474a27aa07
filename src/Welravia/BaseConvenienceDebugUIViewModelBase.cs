/*
 * Adds nothing to BaseDebugUIViewModel; the constructor only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseConvenienceDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public BaseConvenienceDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
