/*
 * A debug UI view model adding no members to BaseDebugUIViewModel; the constructor only forwards
 * the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class SequenceConsoleDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public SequenceConsoleDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
