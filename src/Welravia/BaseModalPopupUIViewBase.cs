/*
 * A popup view for BaseModalPopupUIViewModel. ViewModelType names that type, BaseModalPopupUI
 * casts ViewModelObject to it, and the other overrides only call the BasePopupUIView versions.
 */
namespace Welravia {
    
    
    public class BaseModalPopupUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseModalPopupUIViewModel);
            }
        }
        
        public BaseModalPopupUIViewModel BaseModalPopupUI {
            get {
                // The explicit cast throws InvalidCastException when the bound model is of another
                // type.
                return (BaseModalPopupUIViewModel)(this.ViewModelObject);
            }
        }
        
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model) {
            base.InitializeViewModel(model);
        }
        
        public override void Bind() {
            base.Bind();
        }
    }
}
