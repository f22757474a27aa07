/*
 * Manages BaseCreditUIViewModel instances. It makes empty view models bound to the event
 * aggregator, tracks each initialized one in an injected manager, and drops it from that manager
 * when it is disposed. Both initialization and disposal run the base controller's step first and
 * this class's bookkeeping second. A subclass that overrides InitializeBaseCreditUI should call it
 * so the manager stays in sync.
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
    
    
    public class BaseCreditUIControllerBase : BasePopupUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseCreditUIViewModelManager;
        
        /// <summary>
        /// The container fills this by the key "BaseCreditUI". Initialize, DisposingViewModel and
        /// BaseCreditUIViewModels all dereference it, so it must be injected before they run.
        /// </summary>
        [uFrame.IOC.Inject("BaseCreditUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseCreditUIViewModelManager {
            get {
                return this._BaseCreditUIViewModelManager;
            }
            set {
                this._BaseCreditUIViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseCreditUIViewModel> BaseCreditUIViewModels {
            get {
                // OfType is deferred, so each enumeration shows the manager's contents at that
                // moment and skips entries of any other type.
                return this.BaseCreditUIViewModelManager.OfType<BaseCreditUIViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeBaseCreditUI(((BaseCreditUIViewModel)(viewModel)));
        }
        
        public virtual BaseCreditUIViewModel CreateBaseCreditUI() {
            return ((BaseCreditUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseCreditUIViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseCreditUI(BaseCreditUIViewModel viewModel) {
            this.BaseCreditUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseCreditUIViewModelManager.Remove(viewModel);
        }
    }
}
