/*
 * A popup view bound to a BaseCreditUIViewModel: ViewModelType reports that type, BaseCreditUI
 * casts the bound view model to it, and the other overrides only call BasePopupUIView.
 */
namespace Welravia {
    
    
    public class BaseCreditUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseCreditUIViewModel);
            }
        }
        
        public BaseCreditUIViewModel BaseCreditUI {
            get {
                // The cast gives null while no view model is bound, and throws
                // InvalidCastException for a view model of another type.
                return (BaseCreditUIViewModel)(this.ViewModelObject);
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
