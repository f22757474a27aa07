/*
 * Derives from BasePopupUIViewModel, passes the aggregator through and adds nothing.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class PauseUIViewModelBase : BasePopupUIViewModel
    {
        
        public PauseUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
