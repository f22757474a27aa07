/*
 * Ties a loading scene root view to LoadingSceneRootViewModel, keeps the base identifier and gives
 * typed access to the bound model. Initialize and bind only call the base.
 */
namespace Welravia {
    
    
    public class LoadingSceneRootViewBase : BaseLoadingSceneRootView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(LoadingSceneRootViewModel);
            }
        }
        
        public LoadingSceneRootViewModel LoadingSceneRoot {
            get {
                // A direct cast, so a model of another type throws InvalidCastException and null
                // passes through as null.
                return (LoadingSceneRootViewModel)(this.ViewModelObject);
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
