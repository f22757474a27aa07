/*
 * Manages BaseIllustItemViewModel objects, with no commands of its own. It creates empty view
 * models tied to the event aggregator, registers each one in an injected manager when it is
 * initialized and unregisters it on disposal. Base controller logic runs first in both paths.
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
    
    
    public class BaseIllustItemControllerBase : uFrame.MVVM.Controller {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseIllustItemViewModelManager;
        
        /// <summary>
        /// The container resolves this under the key "BaseIllustItem". It must be set before
        /// Initialize, DisposingViewModel or BaseIllustItemViewModels run, as each of them
        /// dereferences it.
        /// </summary>
        [uFrame.IOC.Inject("BaseIllustItem")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseIllustItemViewModelManager {
            get {
                return this._BaseIllustItemViewModelManager;
            }
            set {
                this._BaseIllustItemViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseIllustItemViewModel> BaseIllustItemViewModels {
            get {
                return this.BaseIllustItemViewModelManager.OfType<BaseIllustItemViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeBaseIllustItem(((BaseIllustItemViewModel)(viewModel)));
        }
        
        public virtual BaseIllustItemViewModel CreateBaseIllustItem() {
            // Each call makes a fresh GUID string as the identifier and casts the result to
            // BaseIllustItemViewModel.
            return ((BaseIllustItemViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseIllustItemViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseIllustItem(BaseIllustItemViewModel viewModel) {
            this.BaseIllustItemViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            // Removal follows the base step, so the view model is still in the manager while base
            // disposal runs.
            this.BaseIllustItemViewModelManager.Remove(viewModel);
        }
    }
}
