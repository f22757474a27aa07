/*
 * Concrete game-message UI view model; it adds no members and forwards the aggregator to its base.
 */
namespace Welravia
{
    public class BaseGameMessageUIViewModel : BaseGameMessageUIViewModelBase
    {
        public BaseGameMessageUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}
