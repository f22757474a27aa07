/*
 * Declares the currency UI view model, which only passes its event aggregator to the base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class CurrencyUIViewModel : CurrencyUIViewModelBase
    {
        
        public CurrencyUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
