/*
 * Adds no members to the base message-piece view model; it only passes the event aggregator along.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class GameMessagePieceViewModelBase : BaseGameMessagePieceViewModel
    {
        
        public GameMessagePieceViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
