/*
 * Concrete quest summary popup view model; it adds nothing to its generated base and just forwards
 * the event aggregator it is constructed with.
 */
namespace Welravia {
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Services;
    using UnityEngine;
    
    
    /// <summary>
    ///  Popup UI <para/>
    /// 
    /// </summary>
    public class QuestSummaryPopupUIViewModel : QuestSummaryPopupUIViewModelBase {
        
        public QuestSummaryPopupUIViewModel(IEventAggregator aggregator) : 
                base(aggregator) {
        }
    }
}
