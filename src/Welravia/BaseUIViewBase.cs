/*
 * Root of this view hierarchy. It binds to a BaseUIViewModel and seeds its IsActive from the
 * serialized _IsActive. Unless _BindIsActive is turned off, it routes IsActive changes to the
 * overridable IsActiveChanged.
 */
namespace Welravia {
    
    
    /// <summary>
    /// This class provides the ability to get or set widgets of a UI instance's render tree. You can wrap this object around a Canvas or any other object on the View.
    /// </summary>
    public class BaseUIViewBase : uFrame.MVVM.Views.ViewBase {
        
        [UnityEngine.SerializeField()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        [UnityEngine.HideInInspector()]
        public bool _IsActive;
        
        /// <summary>
        /// FormerlySerializedAs keeps values that scenes and prefabs saved under the old field
        /// name.
        /// </summary>
        [UnityEngine.SerializeField()]
        [UnityEngine.Serialization.FormerlySerializedAs("_IsActiveonlyWhenChanged")]
        [uFrame.MVVM.Attributes.UFGroup("IsActive")]
        [UnityEngine.HideInInspector()]
        protected bool _IsActiveOnlyWhenChanged;
        
        /// <summary>
        /// Defaults to true. When false, Bind skips the IsActive binding, so this class never calls
        /// IsActiveChanged.
        /// </summary>
        [uFrame.MVVM.Attributes.UFToggleGroup("IsActive")]
        [UnityEngine.HideInInspector()]
        public bool _BindIsActive = true;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseUIViewModel);
            }
        }
        
        public BaseUIViewModel BaseUI {
            get {
                return (BaseUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            BaseUIViewModel _self = (BaseUIViewModel)(model);
            _self.IsActive = this._IsActive;
        }
        
        public override void Bind() {
            base.Bind();
            if (this._BindIsActive) {
                // The binding is registered against this view, and _IsActiveOnlyWhenChanged is
                // passed straight through as the binding's only-when-changed flag.
                uFrame.MVVM.Bindings.ViewBindings.BindProperty<bool>(((uFrame.MVVM.Bindings.IBindable)(this)), this.BaseUI.IsActiveProperty, this.IsActiveChanged, this._IsActiveOnlyWhenChanged);
            }
        }

        /// <summary>
        /// Empty hook that subclasses such as BaseGameMessagePieceView override to react to
        /// visibility changes.
        /// </summary>
        public virtual void IsActiveChanged(bool arg1) {
        }
    }
}
