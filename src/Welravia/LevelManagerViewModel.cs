/*
 * Hands the event aggregator to the base constructor unchanged;
 * LevelManagerControllerBase.CreateEmpty constructs instances this way using its own
 * EventAggregator.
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
    /// ViewModel Generated from LevelManagerViewModel
    /// </summary>
    public partial class LevelManagerViewModel : LevelManagerViewModelBase
    {
        public LevelManagerViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
