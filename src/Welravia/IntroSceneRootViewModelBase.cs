using uFrame.Kernel;
namespace Welravia
{
    /// <summary>
    /// An intro scene root view model base deriving from the popup view model; it adds no members
    /// and forwards the aggregator.
    /// </summary>
    public class IntroSceneRootViewModelBase : BasePopupUIViewModel
    {
        
        public IntroSceneRootViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
