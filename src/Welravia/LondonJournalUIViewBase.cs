/*
 * Ties a UI view to LondonJournalViewModel, keeps the base identifier and gives typed access to
 * the bound model. Initialize and bind only call the base.
 */
namespace Welravia {
    
    
    public class LondonJournalUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(LondonJournalViewModel);
            }
        }
        
        public LondonJournalViewModel LondonJournal {
            get {
                // A direct cast, so a model of another type throws InvalidCastException and null
                // stays null.
                return (LondonJournalViewModel)(this.ViewModelObject);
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
