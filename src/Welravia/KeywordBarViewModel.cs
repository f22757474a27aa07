/*
 * The concrete keyword bar view model; it only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class KeywordBarViewModel : KeywordBarViewModelBase
    {
        
        public KeywordBarViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
