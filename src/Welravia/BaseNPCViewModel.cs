/*
 * Concrete NPC view model with no members of its own; its constructor only passes the event
 * aggregator on to BaseNPCViewModelBase.
 */
using UnityEngine;
using Welravia;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.Kernel.Serialization;
namespace Welravia
{
    public class BaseNPCViewModel : BaseNPCViewModelBase
    {
        /// <summary>
        /// The main constructor
        /// </summary>
        public BaseNPCViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
