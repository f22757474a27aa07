/*
 * A subclass of ReadLetterMinigameUIViewModelBase with no members of its own; the constructor only
 * forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class ReadLetterMinigameUIViewModel : ReadLetterMinigameUIViewModelBase
    {
        
        public ReadLetterMinigameUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
