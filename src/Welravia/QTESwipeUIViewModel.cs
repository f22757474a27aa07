/*
 * The concrete QTESwipeUI view model, which only forwards the aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class QTESwipeUIViewModel : QTESwipeUIViewModelBase
    {
        
        public QTESwipeUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
