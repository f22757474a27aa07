/*
 * Ties a UI view to LevelSelectionDebugUIViewModel, keeps the base identifier and gives typed
 * access to the bound model. Its initialize and bind overrides only call the base.
 */
namespace Welravia {
    
    
    public class LevelSelectionDebugUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(LevelSelectionDebugUIViewModel);
            }
        }
        
        public LevelSelectionDebugUIViewModel LevelSelectionDebugUI {
            get {
                // A direct cast, so a bound model of another type throws InvalidCastException and
                // a null model yields null.
                return (LevelSelectionDebugUIViewModel)(this.ViewModelObject);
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
