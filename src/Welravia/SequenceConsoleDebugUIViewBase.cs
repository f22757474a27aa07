/*
 * A UI view for SequenceConsoleDebugUIViewModel that adds nothing to BaseUIView's binding, since
 * each override only calls its base member.
 */
namespace Welravia {
    
    
    public class SequenceConsoleDebugUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(SequenceConsoleDebugUIViewModel);
            }
        }
        
        /// <summary>
        /// Casts ViewModelObject, so it throws InvalidCastException if another view model type is
        /// bound, and gives null if none is bound.
        /// </summary>
        public SequenceConsoleDebugUIViewModel SequenceConsoleDebugUI {
            get {
                return (SequenceConsoleDebugUIViewModel)(this.ViewModelObject);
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
