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
    /// DashBoardDebugUIControllerBase provides integration with DashBoardDebugUIViewModel
    /// </summary>
    public class DashBoardDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _DashBoardDebugUIViewModelManager;
        public DashBoardDebugUIControllerBase() {
        }
        /// <summary>
        /// DashBoardDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("DashBoardDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager DashBoardDebugUIViewModelManager {
            get {
                return this._DashBoardDebugUIViewModelManager;
            }
            set {
                this._DashBoardDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The DashBoardDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DashBoardDebugUIViewModel> DashBoardDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<DashBoardDebugUIViewModel>(this.DashBoardDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a DashBoardDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The DashBoardDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeDashBoardDebugUI(((DashBoardDebugUIViewModel)(viewModel)));
        }
        public virtual DashBoardDebugUIViewModel CreateDashBoardDebugUI() {
            return ((DashBoardDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new DashBoardDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a DashBoardDebugUI is initialized
        /// </summary>
        public virtual void InitializeDashBoardDebugUI(DashBoardDebugUIViewModel viewModel) {
            this.DashBoardDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a DashBoardDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.DashBoardDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
