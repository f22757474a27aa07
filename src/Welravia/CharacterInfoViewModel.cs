/*
 * Concrete character entry type whose behavior all comes from its base, with the aggregator passed
 * through.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class CharacterInfoViewModel : CharacterInfoViewModelBase
    {
        
        public CharacterInfoViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
