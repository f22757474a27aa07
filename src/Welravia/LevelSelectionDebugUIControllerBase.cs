using uFrame.Kernel;
namespace Welravia {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using uFrame.IOC;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;


    /// <summary>
    /// LevelSelectionDebugUIControllerBase provides integration with LevelSelectionDebugUIViewModel
    /// </summary>
    public class LevelSelectionDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _LevelSelectionDebugUIViewModelManager;
        public LevelSelectionDebugUIControllerBase() {
        }
        /// <summary>
        /// LevelSelectionDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("LevelSelectionDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager LevelSelectionDebugUIViewModelManager {
            get {
                return this._LevelSelectionDebugUIViewModelManager;
            }
            set {
                this._LevelSelectionDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The LevelSelectionDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<LevelSelectionDebugUIViewModel> LevelSelectionDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<LevelSelectionDebugUIViewModel>(this.LevelSelectionDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a LevelSelectionDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The LevelSelectionDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeLevelSelectionDebugUI(((LevelSelectionDebugUIViewModel)(viewModel)));
        }
        public virtual LevelSelectionDebugUIViewModel CreateLevelSelectionDebugUI() {
            return ((LevelSelectionDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new LevelSelectionDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a LevelSelectionDebugUI is initialized
        /// </summary>
        public virtual void InitializeLevelSelectionDebugUI(LevelSelectionDebugUIViewModel viewModel) {
            this.LevelSelectionDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a LevelSelectionDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.LevelSelectionDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
