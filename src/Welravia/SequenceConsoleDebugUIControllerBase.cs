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
    /// SequenceConsoleDebugUIControllerBase provides integration with SequenceConsoleDebugUIViewModel
    /// </summary>
    public class SequenceConsoleDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _SequenceConsoleDebugUIViewModelManager;
        public SequenceConsoleDebugUIControllerBase() {
        }
        /// <summary>
        /// SequenceConsoleDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("SequenceConsoleDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager SequenceConsoleDebugUIViewModelManager {
            get {
                return this._SequenceConsoleDebugUIViewModelManager;
            }
            set {
                this._SequenceConsoleDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The SequenceConsoleDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<SequenceConsoleDebugUIViewModel> SequenceConsoleDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<SequenceConsoleDebugUIViewModel>(this.SequenceConsoleDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a SequenceConsoleDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The SequenceConsoleDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeSequenceConsoleDebugUI(((SequenceConsoleDebugUIViewModel)(viewModel)));
        }
        public virtual SequenceConsoleDebugUIViewModel CreateSequenceConsoleDebugUI() {
            return ((SequenceConsoleDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new SequenceConsoleDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a SequenceConsoleDebugUI is initialized
        /// </summary>
        public virtual void InitializeSequenceConsoleDebugUI(SequenceConsoleDebugUIViewModel viewModel) {
            this.SequenceConsoleDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a SequenceConsoleDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.SequenceConsoleDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
