namespace Welravia {
    
    
    /// <summary>
    /// This class provides the ability to get or set widgets of a SystemMessageUI instance's render tree. You can wrap this object around a Canvas or any other object on the View.
    /// </summary>
    public class BaseSystemMessageUIViewBase : BaseUIView {
        
        [UnityEngine.SerializeField()]
        [UnityEngine.HideInInspector()]
        [uFrame.MVVM.Attributes.UFGroup("View Model Properties")]
        public float _Duration;
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseSystemMessageUIViewModel);
            }
        }
        
        public BaseSystemMessageUIViewModel BaseSystemMessageUI {
            get {
                return (BaseSystemMessageUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
            BaseSystemMessageUIViewModel _self = (BaseSystemMessageUIViewModel)(model);
            _self.Duration = this._Duration;
        }
        
        public override void Bind() {
            base.Bind();
        }
    }
}
