/*
 * The concrete game message UI view model; its constructor just forwards the aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class GameMessageUIViewModel : GameMessageUIViewModelBase
    {
        
        public GameMessageUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
