/*
 * A concrete view model with no members of its own; the constructor passes the event aggregator up
 * to the base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseConvenienceDebugUIViewModel : BaseConvenienceDebugUIViewModelBase
    {
        
        public BaseConvenienceDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
