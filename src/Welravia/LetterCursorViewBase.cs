/*
 * A letter cursor view that derives directly from the framework's ViewBase. It declares
 * LetterCursorViewModel as its model type with a typed accessor, and defers initialization and
 * binding to the base.
 */
namespace Welravia {
    
    
    public class LetterCursorViewBase : uFrame.MVVM.Views.ViewBase {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(LetterCursorViewModel);
            }
        }
        
        public LetterCursorViewModel LetterCursor {
            get {
                // A direct cast that throws for any other bound model type and returns null when
                // no model is bound.
                return (LetterCursorViewModel)(this.ViewModelObject);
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
