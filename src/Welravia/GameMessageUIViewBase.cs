/*
 * A game message UI view over its message UI base. It declares GameMessageUIViewModel as its model
 * type and offers a typed accessor, while initialization and binding pass through unchanged.
 */
namespace Welravia {
    
    
    public class GameMessageUIViewBase : BaseGameMessageUIViewBase {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(GameMessageUIViewModel);
            }
        }
        
        public GameMessageUIViewModel GameMessageUI {
            get {
                // A direct cast; it throws for any other bound model type and returns null when
                // nothing is bound.
                return (GameMessageUIViewModel)(this.ViewModelObject);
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
