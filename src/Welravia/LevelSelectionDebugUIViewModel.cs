/*
 * The concrete level selection debug view model, which only forwards the event aggregator to its
 * base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LevelSelectionDebugUIViewModel : LevelSelectionDebugUIViewModelBase
    {
        
        public LevelSelectionDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
