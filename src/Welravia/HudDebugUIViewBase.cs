/*
 * A debug HUD view built on the generic UI view. It reports HudDebugUIViewModel as its model type
 * and offers a typed accessor, while initialization and binding defer to the base.
 */
namespace Welravia {
    
    
    public class HudDebugUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(HudDebugUIViewModel);
            }
        }
        
        public HudDebugUIViewModel HudDebugUI {
            get {
                // A direct cast: it throws for a model of another type and yields null while none
                // is bound.
                return (HudDebugUIViewModel)(this.ViewModelObject);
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
