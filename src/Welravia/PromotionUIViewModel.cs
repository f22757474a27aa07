/*
 * The concrete promotion UI view model, which only forwards the aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class PromotionUIViewModel : PromotionUIViewModelBase
    {
        
        public PromotionUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
