/*
 * Ties a BaseUIView to DataDebugUIViewModel: ViewModelType reports that type, and the other
 * members only pass through to the base view.
 */
namespace Welravia {
    
    
    public class DataDebugUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(DataDebugUIViewModel);
            }
        }
        
        public DataDebugUIViewModel DataDebugUI {
            get {
                // This is a direct cast, so it throws for any other bound view model type and
                // gives null when none is bound.
                return (DataDebugUIViewModel)(this.ViewModelObject);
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
