/*
 * A hint view built on the generic UI view. It reports HintUIViewModel as its model type and
 * exposes a typed accessor, while initialization and binding defer to the base.
 */
namespace Welravia {
    
    
    public class HintUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(HintUIViewModel);
            }
        }
        
        public HintUIViewModel HintUI {
            get {
                // A direct cast that throws if the bound model is another type, and gives null
                // when no model is bound.
                return (HintUIViewModel)(this.ViewModelObject);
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
