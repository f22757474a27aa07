/*
 * Concrete chapter scene root view model. It passes the event aggregator to its base and adds
 * nothing else.
 */
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using uFrame.Serialization;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Events;

namespace Welravia {
    public partial class ChapterSceneRootViewModel : ChapterSceneRootViewModelBase {
        
        public ChapterSceneRootViewModel(IEventAggregator aggregator) : 
                base(aggregator) {
        }
    }
}
