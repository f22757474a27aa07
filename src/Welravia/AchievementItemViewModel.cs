/*
 * Subclass of AchievementItemViewModelBase whose constructor passes the event aggregator to the
 * base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class AchievementItemViewModel : AchievementItemViewModelBase
    {
        
        public AchievementItemViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
