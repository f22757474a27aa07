/*
 * The concrete journal item view model, which only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LondonJournalItemViewModel : LondonJournalItemViewModelBase
    {
        
        public LondonJournalItemViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
