/*
 * A hint view model base with no members, handing the aggregator to the generic UI model.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class HintUIViewModelBase : BaseUIViewModel
    {
        
        public HintUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
