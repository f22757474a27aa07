/*
 * Binds a plain uFrame ViewBase to EndingViewModel, which ViewModelType reports; the identifier,
 * initialization and binding members only call the base.
 */
namespace Welravia {
    
    
    public class EndingViewBase : uFrame.MVVM.Views.ViewBase {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(EndingViewModel);
            }
        }
        
        public EndingViewModel Ending {
            get {
                // This is a direct cast of the bound object, so another type throws and no bound
                // model gives null.
                return (EndingViewModel)(this.ViewModelObject);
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
