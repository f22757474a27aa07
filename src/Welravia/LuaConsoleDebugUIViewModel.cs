/*
 * The concrete Lua console debug view model, which only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LuaConsoleDebugUIViewModel : LuaConsoleDebugUIViewModelBase
    {
        
        public LuaConsoleDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
