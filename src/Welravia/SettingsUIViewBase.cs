/*
 * A popup view for SettingsUIViewModel that adds no bindings of its own. Each override only calls
 * its BasePopupUIView member, and the typed accessor just casts the bound view model.
 */
namespace Welravia {
    
    
    public class SettingsUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(SettingsUIViewModel);
            }
        }
        
        /// <summary>
        /// Casts ViewModelObject, so it throws InvalidCastException if another view model type is
        /// bound.
        /// </summary>
        public SettingsUIViewModel SettingsUI {
            get {
                return (SettingsUIViewModel)(this.ViewModelObject);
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
