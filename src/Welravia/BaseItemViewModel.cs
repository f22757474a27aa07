/*
 * Concrete item view model with no members of its own; its constructor only forwards the event
 * aggregator to BaseItemViewModelBase.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseItemViewModel : BaseItemViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseItemViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
