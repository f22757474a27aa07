/*
 * Base view for a HUD that uses BaseUIViewModel. It binds nothing beyond what its base classes
 * bind.
 */
namespace Welravia {
    
    
    public class AdsHUDViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                // Declares the plain BaseUIViewModel type as its view model.
                return typeof(BaseUIViewModel);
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
