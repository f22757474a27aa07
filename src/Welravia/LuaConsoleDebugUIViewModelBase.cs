/*
 * Derives from BaseDebugUIViewModel, passes the aggregator through and adds no members.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LuaConsoleDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public LuaConsoleDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
