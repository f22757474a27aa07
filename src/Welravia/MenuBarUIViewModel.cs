/*
 * The concrete menu bar view model, which only forwards the aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class MenuBarUIViewModel : MenuBarUIViewModelBase
    {
        
        public MenuBarUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
