/*
 * Adds no members to the base message UI view model; it only passes the event aggregator on.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class GameMessageUIViewModelBase : BaseGameMessageUIViewModel
    {
        
        public GameMessageUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
