/*
 * The concrete game manager view model; it only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class GameManagerViewModel : GameManagerViewModelBase
    {
        
        public GameManagerViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
