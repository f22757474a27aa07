/*
 * A subclass of SettingsUIViewModelBase with no members; it only forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class SettingsUIViewModel : SettingsUIViewModelBase
    {
        
        public SettingsUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
