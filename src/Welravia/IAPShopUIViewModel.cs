/*
 * The concrete shop view model; it only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class IAPShopUIViewModel : IAPShopUIViewModelBase
    {
        
        public IAPShopUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
