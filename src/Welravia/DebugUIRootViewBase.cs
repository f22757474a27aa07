/*
 * Binds a plain uFrame ViewBase, not a BaseUIView, to DebugUIRootViewModel, which ViewModelType
 * reports; the identifier, initialization and binding members only call the base.
 */
namespace Welravia {
    
    
    public class DebugUIRootViewBase : uFrame.MVVM.Views.ViewBase {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(DebugUIRootViewModel);
            }
        }
        
        public DebugUIRootViewModel DebugUIRoot {
            get {
                // This is a direct cast of the bound object, so it throws if the bound object is
                // another type and gives null if nothing is bound.
                return (DebugUIRootViewModel)(this.ViewModelObject);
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
