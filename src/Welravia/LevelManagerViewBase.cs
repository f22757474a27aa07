/*
 * Ties the view with the fixed identifier "LevelManager" to LevelManagerViewModel and gives typed
 * access to the bound model. Its initialize and bind overrides only call the base.
 */
namespace Welravia {
    
    
    public class LevelManagerViewBase : BaseLevelManagerView {
        
        public override string DefaultIdentifier {
            get {
                // This fixed string replaces the base identifier, unlike the views that return
                // base.DefaultIdentifier.
                return "LevelManager";
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(LevelManagerViewModel);
            }
        }
        
        public LevelManagerViewModel LevelManager {
            get {
                // A direct cast, so a bound model of another type throws InvalidCastException,
                // while null stays null.
                return (LevelManagerViewModel)(this.ViewModelObject);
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
