/*
 * Derives from BaseUIViewModel, passes the aggregator through and adds nothing.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class MenuBarUIViewModelBase : BaseUIViewModel
    {
        
        public MenuBarUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
