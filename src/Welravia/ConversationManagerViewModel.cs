/*
 * A concrete conversation manager view model that only forwards the event aggregator.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class ConversationManagerViewModel : ConversationManagerViewModelBase
    {
        
        public ConversationManagerViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
