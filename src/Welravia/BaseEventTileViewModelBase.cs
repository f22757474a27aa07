/*
 * Adds nothing to BaseObjectViewModel; the constructor only passes the event aggregator to it.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseEventTileViewModelBase : BaseObjectViewModel
    {
        
        public BaseEventTileViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
