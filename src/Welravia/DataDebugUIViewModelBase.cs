/*
 * Data debug view model base that derives from BaseDebugUIViewModel and only forwards the
 * aggregator to it.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DataDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public DataDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
