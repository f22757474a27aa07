/*
 * Declares the dashboard debug UI view model, which only hands its event aggregator down to the
 * base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DashBoardDebugUIViewModel : DashBoardDebugUIViewModelBase
    {
        
        public DashBoardDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
