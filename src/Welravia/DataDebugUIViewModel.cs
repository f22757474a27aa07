/*
 * Declares the data debug UI view model, which only passes its event aggregator to the base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DataDebugUIViewModel : DataDebugUIViewModelBase
    {
        
        public DataDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
