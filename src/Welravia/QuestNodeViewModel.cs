/*
 * Concrete quest node view model; it adds nothing to its generated base and only hands the event
 * aggregator up the constructor chain.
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
    public class QuestNodeViewModel : QuestNodeViewModelBase {
        
        public QuestNodeViewModel(IEventAggregator aggregator) : 
                base(aggregator) {
        }
    }
}
