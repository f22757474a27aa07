/*
 * The concrete message-piece view model; its constructor only passes the aggregator to the base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class GameMessagePieceViewModel : GameMessagePieceViewModelBase
    {
        
        public GameMessagePieceViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
