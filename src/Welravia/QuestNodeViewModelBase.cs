/*
 * A view model with no members of its own beyond BaseUIViewModel; its constructor only passes the
 * event aggregator on.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class QuestNodeViewModelBase : BaseUIViewModel
    {
        
        public QuestNodeViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
