/*
 * Concrete modal popup view model; it forwards the aggregator and adds no members.
 */
namespace Welravia
{
    public class BaseModalPopupUIViewModel : BaseModalPopupUIViewModelBase
    {
        public BaseModalPopupUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}
