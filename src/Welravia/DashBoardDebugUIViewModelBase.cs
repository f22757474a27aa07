/*
 * Dashboard debug view model base that derives from BaseDebugUIViewModel and only forwards the
 * aggregator to it.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DashBoardDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public DashBoardDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
