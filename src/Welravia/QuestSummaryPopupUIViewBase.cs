/*
 * A popup view for QuestSummaryPopupUIViewModel that adds no bindings of its own. Each override
 * only calls its BasePopupUIView member, and the typed accessor just casts the bound view model.
 */
namespace Welravia {
    
    
    public class QuestSummaryPopupUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(QuestSummaryPopupUIViewModel);
            }
        }
        
        /// <summary>
        /// Casts ViewModelObject, so it throws InvalidCastException if a view model of another type
        /// is bound, and gives null if none is bound.
        /// </summary>
        public QuestSummaryPopupUIViewModel QuestSummaryPopupUI {
            get {
                return (QuestSummaryPopupUIViewModel)(this.ViewModelObject);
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
