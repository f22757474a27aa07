/*
 * Overrides the computed IsOnDirection so it is true exactly when CurDirectionInfo is non-null,
 * replacing the base result, which is always false.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DirectionManagerViewModel : DirectionManagerViewModelBase
    {
        
        public DirectionManagerViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public override bool ComputeIsOnDirection()
        {
            return !(CurDirectionInfo == null);
        }
    }
}
