/*
 * A HUD view built on the generic UI view. It declares GameHUDUIViewModel as its model type and
 * offers a typed accessor to it, while identifier, initialization and binding all defer to the
 * base.
 */
namespace Welravia {
    
    
    public class GameHUDUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(GameHUDUIViewModel);
            }
        }
        
        public GameHUDUIViewModel GameHUDUI {
            get {
                // A direct cast: it throws if the bound model is some other type, and yields null
                // while ViewModelObject is null.
                return (GameHUDUIViewModel)(this.ViewModelObject);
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
