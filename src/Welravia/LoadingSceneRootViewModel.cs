/*
 * Passes the event aggregator straight to the base constructor;
 * LoadingSceneRootControllerBase.CreateEmpty constructs instances this way, supplying the
 * controller's own EventAggregator.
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
    /// ViewModel Generated from LoadingSceneRootViewModel
    /// </summary>
    public partial class LoadingSceneRootViewModel : LoadingSceneRootViewModelBase
    {
        public LoadingSceneRootViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
