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
    /// HudDebugUIControllerBase provides integration with HudDebugUIViewModel
    /// </summary>
    public class HudDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _HudDebugUIViewModelManager;
        public HudDebugUIControllerBase() {
        }
        /// <summary>
        /// HudDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("HudDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager HudDebugUIViewModelManager {
            get {
                return this._HudDebugUIViewModelManager;
            }
            set {
                this._HudDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The HudDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<HudDebugUIViewModel> HudDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<HudDebugUIViewModel>(this.HudDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a HudDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The HudDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeHudDebugUI(((HudDebugUIViewModel)(viewModel)));
        }
        public virtual HudDebugUIViewModel CreateHudDebugUI() {
            return ((HudDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new HudDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a HudDebugUI is initialized
        /// </summary>
        public virtual void InitializeHudDebugUI(HudDebugUIViewModel viewModel) {
            this.HudDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a HudDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.HudDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
