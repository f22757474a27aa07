/*
 * A popup view model with no members beyond BasePopupUIViewModel; the constructor only forwards
 * the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class QuestSummaryPopupUIViewModelBase : BasePopupUIViewModel
    {
        
        public QuestSummaryPopupUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
