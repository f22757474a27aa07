/*
 * Adds nothing to BaseItemViewModel; the constructor only passes the event aggregator to it.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseNonInteractableItemViewModelBase : BaseItemViewModel
    {
        
        public BaseNonInteractableItemViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
