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
    /// BaseConvenienceDebugUIControllerBase provides integration with BaseConvenienceDebugUIViewModel
    /// </summary>
    public class BaseConvenienceDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseConvenienceDebugUIViewModelManager;
        public BaseConvenienceDebugUIControllerBase() {
        }
        /// <summary>
        /// BaseConvenienceDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("BaseConvenienceDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseConvenienceDebugUIViewModelManager {
            get {
                return this._BaseConvenienceDebugUIViewModelManager;
            }
            set {
                this._BaseConvenienceDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The BaseConvenienceDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<BaseConvenienceDebugUIViewModel> BaseConvenienceDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<BaseConvenienceDebugUIViewModel>(this.BaseConvenienceDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a BaseConvenienceDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The BaseConvenienceDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeBaseConvenienceDebugUI(((BaseConvenienceDebugUIViewModel)(viewModel)));
        }
        public virtual BaseConvenienceDebugUIViewModel CreateBaseConvenienceDebugUI() {
            return ((BaseConvenienceDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseConvenienceDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a BaseConvenienceDebugUI is initialized
        /// </summary>
        public virtual void InitializeBaseConvenienceDebugUI(BaseConvenienceDebugUIViewModel viewModel) {
            this.BaseConvenienceDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a BaseConvenienceDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseConvenienceDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
