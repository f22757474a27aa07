/*
 * The concrete illustration gallery view model; its constructor only forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class IllustGalleryUIViewModel : IllustGalleryUIViewModelBase
    {
        
        public IllustGalleryUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
