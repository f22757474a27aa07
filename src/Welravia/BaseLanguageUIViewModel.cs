/*
 * Concrete language UI view model; it forwards the aggregator and adds no members.
 */
namespace Welravia
{
    public class BaseLanguageUIViewModel : BaseLanguageUIViewModelBase
    {
        public BaseLanguageUIViewModel(global::uFrame.Kernel.IEventAggregator aggregator) 
            : 
                base(aggregator)
        {
        }
    }
}
