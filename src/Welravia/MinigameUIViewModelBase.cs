/*
 * Derives from BaseUIViewModel, passes the aggregator through and adds nothing.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class MinigameUIViewModelBase : BaseUIViewModel
    {
        
        public MinigameUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
