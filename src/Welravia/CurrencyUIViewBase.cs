/*
 * Ties a BaseUIView to CurrencyUIViewModel: ViewModelType reports that type, and the identifier,
 * initialization and binding members only pass through to the base view.
 */
namespace Welravia {
    
    
    public class CurrencyUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(CurrencyUIViewModel);
            }
        }
        
        public CurrencyUIViewModel CurrencyUI {
            get {
                // This is a direct cast, so it throws if a view model of another type is bound,
                // and it returns null when none is bound.
                return (CurrencyUIViewModel)(this.ViewModelObject);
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
