/*
 * Manages BasePopupUIViewModel objects on top of BaseUIController. It creates empty view models
 * wired to the event aggregator and mirrors the set of live view models in an injected manager. It
 * adds a view model on initialize and removes it on disposal, each after the base controller's own
 * step.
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
    
    
    public class BasePopupUIControllerBase : BaseUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BasePopupUIViewModelManager;
        
        /// <summary>
        /// The container injects this under the key "BasePopupUI". The add, the remove and the
        /// query below all depend on it being set.
        /// </summary>
        [uFrame.IOC.Inject("BasePopupUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BasePopupUIViewModelManager {
            get {
                return this._BasePopupUIViewModelManager;
            }
            set {
                this._BasePopupUIViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BasePopupUIViewModel> BasePopupUIViewModels {
            get {
                return this.BasePopupUIViewModelManager.OfType<BasePopupUIViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeBasePopupUI(((BasePopupUIViewModel)(viewModel)));
        }
        
        public virtual BasePopupUIViewModel CreateBasePopupUI() {
            // Each call passes a new GUID string as the identifier, and the result is cast to
            // BasePopupUIViewModel.
            return ((BasePopupUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BasePopupUIViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBasePopupUI(BasePopupUIViewModel viewModel) {
            this.BasePopupUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Because removal comes after the base call, the manager still lists the view model
            // while base disposal runs.
            this.BasePopupUIViewModelManager.Remove(viewModel);
        }
    }
}
