/*
 * A plain uFrame view model for a journal item that takes the event aggregator and adds no
 * members.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LondonJournalItemViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        public LondonJournalItemViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
