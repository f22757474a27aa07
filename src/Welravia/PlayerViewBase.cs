/*
 * Player view bound to BasePlayerViewModel itself, keeping the base identifier. It adds no typed
 * accessor, and initialize and bind only call the base.
 */
namespace Welravia {
    
    
    public class PlayerViewBase : BasePlayerView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BasePlayerViewModel);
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
