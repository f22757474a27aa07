/*
 * Derives from BaseUIViewModel, passes the aggregator through and adds nothing.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class QTESwipeUIViewModelBase : BaseUIViewModel
    {
        
        public QTESwipeUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
