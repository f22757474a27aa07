/*
 * The concrete journal view model, which only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LondonJournalViewModel : LondonJournalViewModelBase
    {
        
        public LondonJournalViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
