/*
 * Dialogue debug view model base that derives from BaseDebugUIViewModel and only forwards the
 * aggregator to it.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class DialogueDebugUIViewModelBase : BaseDebugUIViewModel
    {
        
        public DialogueDebugUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
