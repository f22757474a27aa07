/*
 * Currency UI view model base that adds nothing to BaseUIViewModel and only forwards the event
 * aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class CurrencyUIViewModelBase : BaseUIViewModel
    {
        
        public CurrencyUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
