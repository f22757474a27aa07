/*
 * A view layer over BaseObjectView for BaseItemViewModel. ViewModelType declares that model type,
 * BaseItem casts ViewModelObject to it, and the remaining overrides only defer to the base.
 */
namespace Welravia {
    
    
    public class BaseItemViewBase : BaseObjectView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseItemViewModel);
            }
        }
        
        public BaseItemViewModel BaseItem {
            get {
                // The explicit cast throws InvalidCastException for a bound model of another type.
                return (BaseItemViewModel)(this.ViewModelObject);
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
