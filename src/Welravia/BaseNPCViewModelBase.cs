/*
 * Adds nothing to BaseCharacterViewModel; the constructor only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseNPCViewModelBase : BaseCharacterViewModel
    {
        
        public BaseNPCViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
