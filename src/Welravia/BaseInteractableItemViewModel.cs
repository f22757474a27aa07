/*
 * Concrete interactable-item view model with no members of its own; its constructor only passes
 * the event aggregator on to BaseInteractableItemViewModelBase.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseInteractableItemViewModel : BaseInteractableItemViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseInteractableItemViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
