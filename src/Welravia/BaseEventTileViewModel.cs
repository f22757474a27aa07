/*
 * Concrete event-tile view model with no members of its own; its constructor only forwards the
 * event aggregator to BaseEventTileViewModelBase.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseEventTileViewModel : BaseEventTileViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseEventTileViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
