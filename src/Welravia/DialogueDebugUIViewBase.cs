/*
 * Ties a BaseUIView to DialogueDebugUIViewModel: ViewModelType reports that type, and identifier,
 * initialization and binding only defer to the base view.
 */
namespace Welravia {
    
    
    public class DialogueDebugUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(DialogueDebugUIViewModel);
            }
        }
        
        public DialogueDebugUIViewModel DialogueDebugUI {
            get {
                // This is a direct cast, so another bound view model type throws and an unbound
                // view gives null.
                return (DialogueDebugUIViewModel)(this.ViewModelObject);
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
