/*
 * Adds no members; it passes the aggregator to the debug UI view model base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class HudDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public HudDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
