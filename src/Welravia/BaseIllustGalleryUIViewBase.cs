/*
 * Connects a gallery view to its BaseIllustGalleryUIViewModel. On initialization it copies the
 * inspector caption flag into the view model. Its Execute methods push commands into the view
 * model's signals, with the view model set as Sender. The overloads without arguments build a
 * fresh command, while the ones taking a command reuse the caller's object and overwrite its
 * Sender.
 */
namespace Welravia {
    
    
    /// <summary>
    /// This class provides the ability to get or set widgets of an IllustGalleryUI instance's render tree. You can wrap this object around a Canvas or any other object on the View.
    /// </summary>
    public class BaseIllustGalleryUIViewBase : BasePopupUIView {
        
        /// <summary>
        /// Serialized but hidden in the inspector, and read here only in InitializeViewModel.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public bool _ShouldUseCaption;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseIllustGalleryUIViewModel);
            }
        }
        
        /// <summary>
        /// This is a plain cast of ViewModelObject: it yields null when no view model is set and
        /// throws InvalidCastException for another type. Every Execute method dereferences it, so
        /// each needs a bound view model of this type.
        /// </summary>
        public BaseIllustGalleryUIViewModel BaseIllustGalleryUI {
            get {
                return (BaseIllustGalleryUIViewModel)(this.ViewModelObject);
            }
        }
        
        /// <summary>
        /// Base initialization runs first, then ShouldUseCaption is overwritten with the serialized
        /// value.
        /// </summary>
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            BaseIllustGalleryUIViewModel _self = (BaseIllustGalleryUIViewModel)(model);
            _self.ShouldUseCaption = this._ShouldUseCaption;
        }
        
        public override void Bind() {
            base.Bind();
        }
        
        public virtual void ExecuteLoadIllustItems() {
            uFrame.MVVM.ViewModels.Signal<LoadIllustItemsCommand> commandSignal = this.BaseIllustGalleryUI.LoadIllustItems;
            LoadIllustItemsCommand command = new LoadIllustItemsCommand();
            command.Sender = this.BaseIllustGalleryUI;
            commandSignal.OnNext(command);
        }
        
        public virtual void ExecuteResetIllustItems() {
            uFrame.MVVM.ViewModels.Signal<ResetIllustItemsCommand> commandSignal = this.BaseIllustGalleryUI.ResetIllustItems;
            ResetIllustItemsCommand command = new ResetIllustItemsCommand();
            command.Sender = this.BaseIllustGalleryUI;
            commandSignal.OnNext(command);
        }
        
        public virtual void ExecuteUnlockAllPurchasedIllusts() {
            uFrame.MVVM.ViewModels.Signal<UnlockAllPurchasedIllustsCommand> commandSignal = this.BaseIllustGalleryUI.UnlockAllPurchasedIllusts;
            UnlockAllPurchasedIllustsCommand command = new UnlockAllPurchasedIllustsCommand();
            command.Sender = this.BaseIllustGalleryUI;
            commandSignal.OnNext(command);
        }
        
        /// <summary>
        /// Replaces any Sender already on the passed command, so it always goes out as coming from
        /// this view's own view model.
        /// </summary>
        public virtual void ExecuteLoadIllustItems(LoadIllustItemsCommand command) {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.LoadIllustItems.OnNext(command);
        }
        
        public virtual void ExecuteResetIllustItems(ResetIllustItemsCommand command) {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.ResetIllustItems.OnNext(command);
        }
        
        /// <summary>
        /// UnlockIllust has only this overload, with no variant that builds the command itself.
        /// </summary>
        public virtual void ExecuteUnlockIllust(UnlockIllustCommand command) {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.UnlockIllust.OnNext(command);
        }
        
        public virtual void ExecuteUnlockAllPurchasedIllusts(UnlockAllPurchasedIllustsCommand command) {
            command.Sender = this.BaseIllustGalleryUI;
            this.BaseIllustGalleryUI.UnlockAllPurchasedIllusts.OnNext(command);
        }
    }
}
