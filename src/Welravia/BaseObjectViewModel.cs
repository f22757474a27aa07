/*
 * Concrete object view model with no members of its own; its constructor only passes the event
 * aggregator on to BaseObjectViewModelBase.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseObjectViewModel : BaseObjectViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseObjectViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
