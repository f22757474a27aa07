/*
 * A subclass of TutorialItemViewModelBase with no members; it only forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class TutorialItemViewModel : TutorialItemViewModelBase
    {
        
        public TutorialItemViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
