/*
 * Concrete portal view model with no members of its own; its constructor only forwards the event
 * aggregator to BasePortalViewModelBase.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BasePortalViewModel : BasePortalViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BasePortalViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
