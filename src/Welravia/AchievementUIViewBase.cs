/*
 * Base view for AchievementUIViewModel. On initialization it copies the inspector's
 * ShouldRefreshUI into the view model. When binding is on, it routes that property's changes to
 * ShouldRefreshUIChanged. Its Execute methods send commands through the view model's signals, with
 * the view model as sender.
 */
namespace Welravia {
    
    
    public class AchievementUIViewBase : BasePopupUIView {
        
        /// <summary>
        /// Initial value copied into the view model by InitializeViewModel.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public bool _ShouldRefreshUI;
        
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the older field name.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_ShouldRefreshUIonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("ShouldRefreshUI")]
        [UnityEngine.HideInInspector()]
        protected bool _ShouldRefreshUIOnlyWhenChanged;
        
        /// <summary>
        /// Binding is on unless this is cleared in the inspector.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("ShouldRefreshUI")]
        [UnityEngine.HideInInspector()]
        public bool _BindShouldRefreshUI = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(AchievementUIViewModel);
            }
        }
        
        public AchievementUIViewModel AchievementUI {
            get {
                // The cast throws if the bound view model is of another type.
                return (AchievementUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            AchievementUIViewModel _self = (AchievementUIViewModel)(model);
            _self.ShouldRefreshUI = this._ShouldRefreshUI;
        }
        
        public override void Bind() {
            // Calls base.Bind first, so the base bindings run before this one.
            base.Bind();
            if (this._BindShouldRefreshUI) {
                // The last argument makes the handler fire only on changes when
                // _ShouldRefreshUIOnlyWhenChanged is set.
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(((uFrame.MVVM.Bindings.IBindable)(this)), this.AchievementUI.ShouldRefreshUIProperty, this.ShouldRefreshUIChanged, this._ShouldRefreshUIOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Empty, for subclasses to override.
        /// </summary>
        public virtual void ShouldRefreshUIChanged(bool arg1) {
        }
        
        public virtual void ExecuteLoadAchievementItems() {
            uFrame.MVVM.ViewModels.Signal<LoadAchievementItemsCommand> commandSignal = this.AchievementUI.LoadAchievementItems;
            LoadAchievementItemsCommand command = new LoadAchievementItemsCommand();
            command.Sender = this.AchievementUI;
            commandSignal.OnNext(command);
        }
        
        /// <summary>
        /// The event argument travels to handlers in the command's Argument.
        /// </summary>
        public virtual void ExecuteUnlockWelraviaAchievement(EventDetailInfo arg) {
            UnlockWelraviaAchievementCommand command = new UnlockWelraviaAchievementCommand();
            command.Sender = this.AchievementUI;
            command.Argument = arg;
            this.AchievementUI.UnlockWelraviaAchievement.OnNext(command);
        }
    }
}
