/*
 * A view model with no members of its own; the constructor passes the event aggregator to uFrame's
 * ViewModel.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class CameraManagerViewModelBase : uFrame.MVVM.ViewModels.ViewModel
    {
        
        public CameraManagerViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
