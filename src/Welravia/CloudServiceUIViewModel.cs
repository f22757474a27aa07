/*
 * A concrete cloud-service view model that only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class CloudServiceUIViewModel : CloudServiceUIViewModelBase
    {
        
        public CloudServiceUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
