/*
 * Adds nothing to BaseObjectViewModel; the constructor only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseItemViewModelBase : BaseObjectViewModel
    {
        
        public BaseItemViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
