/*
 * Concrete system message UI view model; it forwards the aggregator and adds no members.
 */
namespace Welravia
{
    public class BaseSystemMessageUIViewModel : BaseSystemMessageUIViewModelBase
    {
        public BaseSystemMessageUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}
