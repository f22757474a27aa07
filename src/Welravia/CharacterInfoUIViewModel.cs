/*
 * Concrete popup view model that adds nothing to its base and only passes the aggregator through.
 */
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.ViewModels;
namespace Welravia
{
    public class CharacterInfoUIViewModel : CharacterInfoUIViewModelBase
    {
        
        public CharacterInfoUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
