/*
 * Concrete non-interactable item view model with no members of its own; its constructor only
 * forwards the event aggregator to BaseNonInteractableItemViewModelBase.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseNonInteractableItemViewModel : BaseNonInteractableItemViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseNonInteractableItemViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
