/*
 * Ties a UI view to PromotionUIViewModel, keeps the base identifier and gives typed access to the
 * bound model. Initialize and bind only call the base.
 */
namespace Welravia {
    
    
    public class PromotionUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(PromotionUIViewModel);
            }
        }
        
        public PromotionUIViewModel PromotionUI {
            get {
                // A direct cast, so a model of another type throws InvalidCastException and null
                // stays null.
                return (PromotionUIViewModel)(this.ViewModelObject);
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
