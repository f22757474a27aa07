/*
 * A concrete camera manager view model that only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class CameraManagerViewModel : CameraManagerViewModelBase
    {
        
        public CameraManagerViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
