namespace Welravia {
    
    
    /// <summary>
    /// This class provides the ability to get or set widgets of a PopupUI instance's render tree. You can wrap this object around a Canvas or any other object on the View.
    /// </summary>
    public class BasePopupUIViewBase : BaseUIView {
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public Welravia.PopupType _PopupType;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BasePopupUIViewModel);
            }
        }
        
        public BasePopupUIViewModel BasePopupUI {
            get {
                return (BasePopupUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            BasePopupUIViewModel _self = (BasePopupUIViewModel)(model);
            _self.PopupType = this._PopupType;
        }
        
        public override void Bind() {
            base.Bind();
        }
    }
}
