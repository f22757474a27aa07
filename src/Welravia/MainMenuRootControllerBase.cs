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
    public class MainMenuRootControllerBase : BaseUIController {
        
        private IViewModelManager _MainMenuRootViewModelManager;
        
        [uFrame.IOC.Inject("MainMenuRoot")]
        public IViewModelManager MainMenuRootViewModelManager {
            get {
                return _MainMenuRootViewModelManager;
            }
            set {
                _MainMenuRootViewModelManager = value;
            }
        }
        
        public IEnumerable<MainMenuRootViewModel> MainMenuRootViewModels {
            get {
                return MainMenuRootViewModelManager.OfType<MainMenuRootViewModel>();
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
            InitializeMainMenuRoot(((MainMenuRootViewModel)(viewModel)));
        }
        
        public virtual MainMenuRootViewModel CreateMainMenuRoot() {
            return ((MainMenuRootViewModel)(Create(System.Guid.NewGuid().ToString())));
        }
        
        /// <summary>
        /// This method creates a new instance of a ViewModel <para/>
        /// 
        /// </summary>
        public override ViewModel CreateEmpty() {
            return new MainMenuRootViewModel(EventAggregator);
        }
        
        /// <summary>
        /// This method is executed when a new instance of a view model is first created. <para/>
        /// 
        /// Any initial logic can be put here.
        /// 
        /// </summary>
        public virtual void InitializeMainMenuRoot(MainMenuRootViewModel viewModel) {
            MainMenuRootViewModelManager.Add(viewModel);
        }
        
        /// <summary>
        /// This method runs when an instance of a view model is about to be removed <para/>
        /// 
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            MainMenuRootViewModelManager.Remove(viewModel);
        }
    }
}
