/*
 * A subclass of SequenceConsoleDebugUIViewModelBase with no members of its own; the constructor
 * only forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class SequenceConsoleDebugUIViewModel : SequenceConsoleDebugUIViewModelBase
    {
        
        public SequenceConsoleDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
