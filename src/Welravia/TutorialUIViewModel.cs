/*
 * A subclass of TutorialUIViewModelBase with no members; it only forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class TutorialUIViewModel : TutorialUIViewModelBase
    {
        
        public TutorialUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
