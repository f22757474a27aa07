/*
 * Declares the debug UI root view model, which only passes its event aggregator to the base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DebugUIRootViewModel : DebugUIRootViewModelBase
    {
        
        public DebugUIRootViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
