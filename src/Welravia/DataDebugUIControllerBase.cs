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
    /// DataDebugUIControllerBase provides integration with DataDebugUIViewModel
    /// </summary>
    public class DataDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _DataDebugUIViewModelManager;
        public DataDebugUIControllerBase() {
        }
        /// <summary>
        /// DataDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("DataDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager DataDebugUIViewModelManager {
            get {
                return this._DataDebugUIViewModelManager;
            }
            set {
                this._DataDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The DataDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DataDebugUIViewModel> DataDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<DataDebugUIViewModel>(this.DataDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a DataDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The DataDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeDataDebugUI(((DataDebugUIViewModel)(viewModel)));
        }
        public virtual DataDebugUIViewModel CreateDataDebugUI() {
            return ((DataDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new DataDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a DataDebugUI is initialized
        /// </summary>
        public virtual void InitializeDataDebugUI(DataDebugUIViewModel viewModel) {
            this.DataDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a DataDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.DataDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
