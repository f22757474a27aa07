/*
 * A HUD view model base with no members of its own; it hands the aggregator to the generic UI
 * model.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class GameHUDUIViewModelBase : BaseUIViewModel
    {
        
        public GameHUDUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
