/*
 * Manages BaseGameMessageUIViewModel objects on top of BaseUIController. It builds empty view
 * models with the shared event aggregator and keeps the injected manager's set matching the live
 * view models. InitializeBaseGameMessageUI adds a view model on initialize and DisposingViewModel
 * removes it on disposal, each after the base controller's step.
 */
namespace Welravia {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using Welravia;
    
    
    public class BaseGameMessageUIControllerBase : BaseUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseGameMessageUIViewModelManager;
        
        /// <summary>
        /// The container injects this under the key "BaseGameMessageUI". Initialize,
        /// DisposingViewModel and BaseGameMessageUIViewModels all dereference it.
        /// </summary>
        [uFrame.IOC.Inject("BaseGameMessageUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseGameMessageUIViewModelManager {
            get {
                return this._BaseGameMessageUIViewModelManager;
            }
            set {
                this._BaseGameMessageUIViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseGameMessageUIViewModel> BaseGameMessageUIViewModels {
            get {
                return this.BaseGameMessageUIViewModelManager.OfType<BaseGameMessageUIViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The direct cast throws InvalidCastException for any other view model type, before
            // the manager is touched.
            this.InitializeBaseGameMessageUI(((BaseGameMessageUIViewModel)(viewModel)));
        }
        
        public virtual BaseGameMessageUIViewModel CreateBaseGameMessageUI() {
            return ((BaseGameMessageUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseGameMessageUIViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseGameMessageUI(BaseGameMessageUIViewModel viewModel) {
            // An override that skips this call leaves the view model out of
            // BaseGameMessageUIViewModels.
            this.BaseGameMessageUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseGameMessageUIViewModelManager.Remove(viewModel);
        }
    }
}
