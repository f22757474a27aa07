/*
 * The concrete letter cursor view model; its constructor only forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LetterCursorViewModel : LetterCursorViewModelBase
    {
        
        public LetterCursorViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
