/*
 * Manages BaseLanguageUIViewModel objects on top of BasePopupUIController. It supplies empty view
 * models with the event aggregator and keeps an injected manager listing each view model from
 * initialization to disposal. Subclasses that override InitializeBaseLanguageUI or
 * DisposingViewModel should call the base method to keep that list accurate.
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
    
    
    public class BaseLanguageUIControllerBase : BasePopupUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseLanguageUIViewModelManager;
        
        /// <summary>
        /// The container assigns this by the key "BaseLanguageUI". If it is null, Initialize and
        /// disposal throw NullReferenceException.
        /// </summary>
        [uFrame.IOC.Inject("BaseLanguageUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseLanguageUIViewModelManager {
            get {
                return this._BaseLanguageUIViewModelManager;
            }
            set {
                this._BaseLanguageUIViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseLanguageUIViewModel> BaseLanguageUIViewModels {
            get {
                // This query is deferred: the filter runs on each enumeration and shows only
                // entries that are BaseLanguageUIViewModel.
                return this.BaseLanguageUIViewModelManager.OfType<BaseLanguageUIViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeBaseLanguageUI(((BaseLanguageUIViewModel)(viewModel)));
        }
        
        public virtual BaseLanguageUIViewModel CreateBaseLanguageUI() {
            return ((BaseLanguageUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            // The bare instance built here is not added to the manager until
            // InitializeBaseLanguageUI runs.
            return new BaseLanguageUIViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseLanguageUI(BaseLanguageUIViewModel viewModel) {
            this.BaseLanguageUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseLanguageUIViewModelManager.Remove(viewModel);
        }
    }
}
