/*
 * A UI view for TouchMinigameUIViewModel that adds no bindings of its own. Each override only
 * calls its BaseUIView member, and the typed accessor just casts the bound view model.
 */
namespace Welravia {
    
    
    public class TouchMinigameUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(TouchMinigameUIViewModel);
            }
        }
        
        /// <summary>
        /// Casts ViewModelObject, so it throws InvalidCastException if another view model type is
        /// bound.
        /// </summary>
        public TouchMinigameUIViewModel TouchMinigameUI {
            get {
                return (TouchMinigameUIViewModel)(this.ViewModelObject);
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
