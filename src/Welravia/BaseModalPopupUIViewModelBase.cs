/*
 * Adds nothing to BasePopupUIViewModel; the constructor only passes the event aggregator along.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseModalPopupUIViewModelBase : BasePopupUIViewModel
    {
        
        public BaseModalPopupUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
