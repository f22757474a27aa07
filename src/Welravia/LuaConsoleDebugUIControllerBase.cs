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
    /// LuaConsoleDebugUIControllerBase provides integration with LuaConsoleDebugUIViewModel
    /// </summary>
    public class LuaConsoleDebugUIControllerBase : BaseDebugUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _LuaConsoleDebugUIViewModelManager;
        public LuaConsoleDebugUIControllerBase() {
        }
        /// <summary>
        /// LuaConsoleDebugUIViewModelManager
        /// </summary>
        [uFrame.IOC.Inject("LuaConsoleDebugUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager LuaConsoleDebugUIViewModelManager {
            get {
                return this._LuaConsoleDebugUIViewModelManager;
            }
            set {
                this._LuaConsoleDebugUIViewModelManager = value;
            }
        }
        /// <summary>
        /// The LuaConsoleDebugUIViewModels that are being managed by this controller.
        /// </summary>
        public System.Collections.Generic.IEnumerable<LuaConsoleDebugUIViewModel> LuaConsoleDebugUIViewModels {
            get {
                return System.Linq.Enumerable.OfType<LuaConsoleDebugUIViewModel>(this.LuaConsoleDebugUIViewModelManager);
            }
        }
        public override void Setup() {
            base.Setup();
        }
        /// <summary>
        /// This method is called whenever a LuaConsoleDebugUI is created.
        /// </summary>
        /// <param name="viewModel">The LuaConsoleDebugUIViewModel object that was created.</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeLuaConsoleDebugUI(((LuaConsoleDebugUIViewModel)(viewModel)));
        }
        public virtual LuaConsoleDebugUIViewModel CreateLuaConsoleDebugUI() {
            return ((LuaConsoleDebugUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new LuaConsoleDebugUIViewModel(this.EventAggregator);
        }
        /// <summary>
        /// This method is called whenever a LuaConsoleDebugUI is initialized
        /// </summary>
        public virtual void InitializeLuaConsoleDebugUI(LuaConsoleDebugUIViewModel viewModel) {
            this.LuaConsoleDebugUIViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// Called when a LuaConsoleDebugUIViewModel is disposing.
        /// </summary>
        /// <param name="viewModel">The viewModel being disposed.</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.LuaConsoleDebugUIViewModelManager.Remove(viewModel);
        }
    }
}
