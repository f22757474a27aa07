/*
 * A view layer over BaseUIView for BaseConvenienceDebugUIViewModel. ViewModelType declares that
 * model type, BaseConvenienceDebugUI casts ViewModelObject to it, and the other overrides only
 * defer to the base.
 */
namespace Welravia {
    
    
    public class BaseConvenienceDebugUIViewBase : BaseUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(BaseConvenienceDebugUIViewModel);
            }
        }
        
        public BaseConvenienceDebugUIViewModel BaseConvenienceDebugUI {
            get {
                // The explicit cast throws InvalidCastException if a model of another type is
                // bound.
                return (BaseConvenienceDebugUIViewModel)(this.ViewModelObject);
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
