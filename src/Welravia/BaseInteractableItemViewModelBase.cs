/*
 * Adds nothing to BaseItemViewModel; the constructor only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseInteractableItemViewModelBase : BaseItemViewModel
    {
        
        public BaseInteractableItemViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
