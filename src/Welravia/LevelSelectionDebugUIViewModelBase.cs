/*
 * Derives from BaseDebugUIViewModel, passes the aggregator through and adds nothing else.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LevelSelectionDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public LevelSelectionDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
