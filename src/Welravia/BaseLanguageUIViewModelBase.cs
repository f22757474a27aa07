/*
 * Adds nothing to BasePopupUIViewModel; the constructor only passes the event aggregator along.
 */
using uFrame.Kernel;
namespace Welravia
{
    public class BaseLanguageUIViewModelBase : BasePopupUIViewModel
    {
        
        public BaseLanguageUIViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
