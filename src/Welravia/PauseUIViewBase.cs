/*
 * Ties a popup view to PauseUIViewModel, keeps the base identifier and gives typed access to the
 * bound model. Initialize and bind only call the base.
 */
namespace Welravia {
    
    
    public class PauseUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(PauseUIViewModel);
            }
        }
        
        public PauseUIViewModel PauseUI {
            get {
                // A direct cast, so a model of another type throws InvalidCastException and null
                // yields null.
                return (PauseUIViewModel)(this.ViewModelObject);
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
