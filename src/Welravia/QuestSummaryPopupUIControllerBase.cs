namespace Welravia {
    using Welravia;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    
    
    /// <summary>
    ///  Popup UI Controller <para/>
    /// 
    /// </summary>
    public class QuestSummaryPopupUIControllerBase : BasePopupUIController {
        
        private IViewModelManager _QuestSummaryPopupUIViewModelManager;
        
        [uFrame.IOC.Inject("QuestSummaryPopupUI")]
        public IViewModelManager QuestSummaryPopupUIViewModelManager {
            get {
                return _QuestSummaryPopupUIViewModelManager;
            }
            set {
                _QuestSummaryPopupUIViewModelManager = value;
            }
        }
        
        public IEnumerable<QuestSummaryPopupUIViewModel> QuestSummaryPopupUIViewModels {
            get {
                return QuestSummaryPopupUIViewModelManager.OfType<QuestSummaryPopupUIViewModel>();
            }
        }
        
        /// <summary>
        /// This method runs before the initializer
        /// </summary>
        public override void Setup() {
            base.Setup();
        }
        
        /// <summary>
        /// This method runs after all the kernels managers and context have been populated
        /// </summary>
        public override void Initialize(ViewModel viewModel) {
            base.Initialize(viewModel);
            InitializeQuestSummaryPopupUI(((QuestSummaryPopupUIViewModel)(viewModel)));
        }
        
        public virtual QuestSummaryPopupUIViewModel CreateQuestSummaryPopupUI() {
            return ((QuestSummaryPopupUIViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        /// <summary>
        /// This method creates a new instance of a ViewModel <para/>
        /// 
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new QuestSummaryPopupUIViewModel(EventAggregator);
        }
        
        /// <summary>
        /// This method is executed when a new instance of a view model is first created. <para/>
        /// 
        /// Any initial logic can be put here.
        /// 
        /// </summary>
        public virtual void InitializeQuestSummaryPopupUI(QuestSummaryPopupUIViewModel viewModel) {
            QuestSummaryPopupUIViewModelManager.Add(viewModel);
        }
        
        /// <summary>
        /// This method runs when an instance of a view model is about to be removed <para/>
        /// 
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            QuestSummaryPopupUIViewModelManager.Remove(viewModel);
        }
    }
}
