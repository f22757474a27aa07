/*
 * Manages BaseModalPopupUIViewModel objects on top of BasePopupUIController. New empty view models
 * share the controller's event aggregator, and an injected manager holds each one from
 * initialization until disposal. In both Initialize and DisposingViewModel, the base controller's
 * step comes before this class's manager call.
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
    
    
    public class BaseModalPopupUIControllerBase : BasePopupUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseModalPopupUIViewModelManager;
        
        /// <summary>
        /// The container fills this under the key "BaseModalPopupUI". Initialize,
        /// DisposingViewModel and BaseModalPopupUIViewModels read it, so it must be injected first.
        /// </summary>
        [uFrame.IOC.Inject("BaseModalPopupUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseModalPopupUIViewModelManager {
            get {
                return this._BaseModalPopupUIViewModelManager;
            }
            set {
                this._BaseModalPopupUIViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseModalPopupUIViewModel> BaseModalPopupUIViewModels {
            get {
                return this.BaseModalPopupUIViewModelManager.OfType<BaseModalPopupUIViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            // The cast throws InvalidCastException when given another view model type, so only
            // modal popup view models reach the manager.
            this.InitializeBaseModalPopupUI(((BaseModalPopupUIViewModel)(viewModel)));
        }
        
        public virtual BaseModalPopupUIViewModel CreateBaseModalPopupUI() {
            return ((BaseModalPopupUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseModalPopupUIViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseModalPopupUI(BaseModalPopupUIViewModel viewModel) {
            // Registration is the only step here, so a subclass override must call this to keep
            // the view model listed.
            this.BaseModalPopupUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseModalPopupUIViewModelManager.Remove(viewModel);
        }
    }
}
