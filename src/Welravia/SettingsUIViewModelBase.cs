/*
 * A popup view model adding no members to BasePopupUIViewModel; it only forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class SettingsUIViewModelBase : BasePopupUIViewModel
    {
        
        public SettingsUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
