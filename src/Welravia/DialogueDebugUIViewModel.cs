/*
 * Declares the dialogue debug UI view model, which only hands its event aggregator to the base.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DialogueDebugUIViewModel : DialogueDebugUIViewModelBase
    {
        
        public DialogueDebugUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
