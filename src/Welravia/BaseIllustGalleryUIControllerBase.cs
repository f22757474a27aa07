/*
 * Manages BaseIllustGalleryUIViewModel objects: it binds four commands on each view model to
 * handler methods and tracks the view model in an injected manager. A command runs its Handler,
 * which turns the sender into the typed view model and calls the matching virtual method. Those
 * methods are empty here, so the loading, resetting and unlocking work comes from overrides. Only
 * UnlockIllust also receives the command itself, with its data. In Initialize and
 * DisposingViewModel, the base controller's steps run before this class's own.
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
    
    
    public class BaseIllustGalleryUIControllerBase : BasePopupUIController {
        
        private uFrame.MVVM.ViewModels.IViewModelManager _BaseIllustGalleryUIViewModelManager;
        
        [uFrame.IOC.Inject("BaseIllustGalleryUI")]
        public uFrame.MVVM.ViewModels.IViewModelManager BaseIllustGalleryUIViewModelManager {
            get {
                return this._BaseIllustGalleryUIViewModelManager;
            }
            set {
                this._BaseIllustGalleryUIViewModelManager = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<BaseIllustGalleryUIViewModel> BaseIllustGalleryUIViewModels {
            get {
                return this.BaseIllustGalleryUIViewModelManager.OfType<BaseIllustGalleryUIViewModel>();
            }
        }
        
        public override void Setup() {
            base.Setup();
        }
        
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.Initialize(viewModel);
            this.InitializeBaseIllustGalleryUI(((BaseIllustGalleryUIViewModel)(viewModel)));
        }
        
        public virtual BaseIllustGalleryUIViewModel CreateBaseIllustGalleryUI() {
            return ((BaseIllustGalleryUIViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
        
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty() {
            return new BaseIllustGalleryUIViewModel(this.EventAggregator);
        }
        
        public virtual void InitializeBaseIllustGalleryUI(BaseIllustGalleryUIViewModel viewModel) {
            // Each assignment replaces the command's previous Action. The manager add comes after
            // all four are bound, so a tracked view model already has its handlers.
            viewModel.LoadIllustItems.Action = new System.Action<LoadIllustItemsCommand>(this.LoadIllustItemsHandler);
            viewModel.ResetIllustItems.Action = new System.Action<ResetIllustItemsCommand>(this.ResetIllustItemsHandler);
            viewModel.UnlockIllust.Action = new System.Action<UnlockIllustCommand>(this.UnlockIllustHandler);
            viewModel.UnlockAllPurchasedIllusts.Action = new System.Action<UnlockAllPurchasedIllustsCommand>(this.UnlockAllPurchasedIllustsHandler);
            this.BaseIllustGalleryUIViewModelManager.Add(viewModel);
        }
        
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel) {
            base.DisposingViewModel(viewModel);
            this.BaseIllustGalleryUIViewModelManager.Remove(viewModel);
        }
        
        public virtual void LoadIllustItems(BaseIllustGalleryUIViewModel viewModel) {
        }
        
        public virtual void ResetIllustItems(BaseIllustGalleryUIViewModel viewModel) {
        }
        
        public virtual void UnlockAllPurchasedIllusts(BaseIllustGalleryUIViewModel viewModel) {
        }
        
        public virtual void LoadIllustItemsHandler(LoadIllustItemsCommand command) {
            // The as-cast gives null when the sender is some other type, so LoadIllustItems
            // overrides must handle a null view model. The other handlers behave the same way.
            this.LoadIllustItems(command.Sender as BaseIllustGalleryUIViewModel);
        }
        
        public virtual void ResetIllustItemsHandler(ResetIllustItemsCommand command) {
            this.ResetIllustItems(command.Sender as BaseIllustGalleryUIViewModel);
        }
        
        public virtual void UnlockIllustHandler(UnlockIllustCommand command) {
            // The command is passed on unchanged as arg, so the override can read its fields
            // alongside the view model.
            this.UnlockIllust(command.Sender as BaseIllustGalleryUIViewModel, command);
        }
        
        public virtual void UnlockAllPurchasedIllustsHandler(UnlockAllPurchasedIllustsCommand command) {
            this.UnlockAllPurchasedIllusts(command.Sender as BaseIllustGalleryUIViewModel);
        }
        
        /// <summary>
        /// Empty by default. The command's fields arrive in arg, while the gallery view model may
        /// be null, as with the other handlers.
        /// </summary>
        public virtual void UnlockIllust(BaseIllustGalleryUIViewModel viewModel, UnlockIllustCommand arg) {
        }
    }
}
