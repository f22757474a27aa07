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
    /// BaseDebugUIControllerBase provides integration with BaseDebugUIViewModel
    /// </summary>
    public class BaseDebugUIControllerBase : BaseUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseDebugUIViewModelManager;
        public BaseDebugUIControllerBase() {
        }
        /// <summary>
        /// BaseDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("BaseDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseDebugUIViewModelManager {
            get {
                return this._BaseDebugUIViewModelManager;
            }
            set {
                this._BaseDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The BaseDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseDebugUIViewModel> BaseDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<BaseDebugUIViewModel>(this.BaseDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a BaseDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The BaseDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeBaseDebugUI(((BaseDebugUIViewModel)(viewModel)));
        }
        public virtual BaseDebugUIViewModel CreateBaseDebugUI() {
            return ((BaseDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a BaseDebugUI is initialized
        /// </summary>
        public virtual void InitializeBaseDebugUI(BaseDebugUIViewModel viewModel) {
            this.BaseDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a BaseDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
