/*
 * A popup view for BaseLanguageUIViewModel. ViewModelType names the model type, BaseLanguageUI
 * casts ViewModelObject to it, and the other overrides only call the BasePopupUIView versions.
 */
namespace Welravia {
    
    
    public class BaseLanguageUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseLanguageUIViewModel);
            }
        }
        
        public BaseLanguageUIViewModel BaseLanguageUI {
            get {
                // The explicit cast throws InvalidCastException if a model of another type is
                // bound.
                return (BaseLanguageUIViewModel)(this.ViewModelObject);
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
