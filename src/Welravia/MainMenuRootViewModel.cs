/*
 * Concrete MainMenuRoot view model; it adds nothing to its generated base and only passes the
 * event aggregator it receives up to that base.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Services;
    using UnityEngine;
    
    
    /// <summary>
    ///  ViewModel <para/>
    /// 
    /// </summary>
    public class MainMenuRootViewModel : MainMenuRootViewModelBase {
        
        public MainMenuRootViewModel(IEventAggregator aggregator) : 
                base(aggregator) {
        }
    }
}
