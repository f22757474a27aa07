/*
 * The concrete HUD view model; it only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class GameHUDUIViewModel : GameHUDUIViewModelBase
    {
        
        public GameHUDUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
