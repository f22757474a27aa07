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
    ///  Controller <para/>
    /// 
    /// </summary>
    public class QuestNodeControllerBase : BaseUIController {
        
        private IViewModelManager _QuestNodeViewModelManager;
        
        [uFrame.IOC.Inject("QuestNode")]
        public IViewModelManager QuestNodeViewModelManager {
            get {
                return _QuestNodeViewModelManager;
            }
            set {
                _QuestNodeViewModelManager = value;
            }
        }
        
        public IEnumerable<QuestNodeViewModel> QuestNodeViewModels {
            get {
                return QuestNodeViewModelManager.OfType<QuestNodeViewModel>();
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
            InitializeQuestNode(((QuestNodeViewModel)(viewModel)));
        }
        
        public virtual QuestNodeViewModel CreateQuestNode() {
            return ((QuestNodeViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        /// <summary>
        /// This method creates a new instance of a ViewModel <para/>
        /// 
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new QuestNodeViewModel(EventAggregator);
        }
        
        /// <summary>
        /// This method is executed when a new instance of a view model is first created. <para/>
        /// 
        /// Any initial logic can be put here.
        /// 
        /// </summary>
        public virtual void InitializeQuestNode(QuestNodeViewModel viewModel) {
            QuestNodeViewModelManager.Add(viewModel);
        }
        
        /// <summary>
        /// This method runs when an instance of a view model is about to be removed <para/>
        /// 
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            QuestNodeViewModelManager.Remove(viewModel);
        }
    }
}
