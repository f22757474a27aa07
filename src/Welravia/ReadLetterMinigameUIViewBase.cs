namespace Welravia {
    
    
    public class ReadLetterMinigameUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(ReadLetterMinigameUIViewModel);
            }
        }
        
        public ReadLetterMinigameUIViewModel ReadLetterMinigameUI {
            get {
                return (ReadLetterMinigameUIViewModel)(this.ViewModelObject);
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
