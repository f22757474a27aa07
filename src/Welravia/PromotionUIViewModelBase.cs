/*
 * Derives from BaseUIViewModel, passes the aggregator through and adds nothing.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class PromotionUIViewModelBase : BaseUIViewModel
    {
        
        public PromotionUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
