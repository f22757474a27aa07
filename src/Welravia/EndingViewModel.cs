/*
 * Hands the event aggregator to the base constructor unchanged; EndingControllerBase.CreateEmpty
 * builds instances this way with its own EventAggregator.
 */
using System.Linq;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.Serialization;

namespace Welravia
{
    /// <summary>
    /// ViewModel Generated from EndingViewModel
    /// </summary>
    public partial class EndingViewModel : EndingViewModelBase
    {
        public EndingViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
