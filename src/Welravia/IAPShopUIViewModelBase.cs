/*
 * A shop view model base with no members, handing the aggregator to the popup model.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class IAPShopUIViewModelBase : BasePopupUIViewModel
    {
        
        public IAPShopUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
