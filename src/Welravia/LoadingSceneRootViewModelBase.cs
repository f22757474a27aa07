/*
 * Forwards the event aggregator to BaseLoadingSceneRootViewModel and adds no members.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class LoadingSceneRootViewModelBase : BaseLoadingSceneRootViewModel
    {
        
        public LoadingSceneRootViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
