using uFrame.Kernel;
namespace Welravia
{
    /// <summary>
    /// Subclass of AchievementUIViewModelBase whose constructor passes the event aggregator to the
    /// base.
    /// </summary>
    public class AchievementUIViewModel : AchievementUIViewModelBase
    {
        
        public AchievementUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
