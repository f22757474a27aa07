/*
 * Passes the event aggregator to BaseLevelManagerViewModel and adds no members.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LevelManagerViewModelBase : BaseLevelManagerViewModel
    {
        
        public LevelManagerViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
