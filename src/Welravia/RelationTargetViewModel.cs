/*
 * A subclass of RelationTargetViewModelBase with no members of its own; it only forwards the
 * aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class RelationTargetViewModel : RelationTargetViewModelBase
    {
        
        public RelationTargetViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
