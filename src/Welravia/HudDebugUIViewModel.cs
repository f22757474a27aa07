/*
 * The concrete debug HUD view model; it only forwards the event aggregator to its base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class HudDebugUIViewModel : HudDebugUIViewModelBase
    {
        
        public HudDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
