/*
 * Adds no members to the base gallery view model; it only passes the event aggregator along.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class IllustGalleryUIViewModelBase : BaseIllustGalleryUIViewModel
    {
        
        public IllustGalleryUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
