/*
 * Ending view model base that adds no members and only forwards the event aggregator to the uFrame
 * ViewModel.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class EndingViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        public EndingViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
