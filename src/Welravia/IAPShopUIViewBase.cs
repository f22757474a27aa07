/*
 * A shop popup view built on the popup base. It reports IAPShopUIViewModel as its model type and
 * adds a typed accessor, while initialization and binding defer to the base.
 */
namespace Welravia {
    
    
    public class IAPShopUIViewBase : BasePopupUIView {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(IAPShopUIViewModel);
            }
        }
        
        public IAPShopUIViewModel IAPShopUI {
            get {
                // A direct cast that throws if another model type is bound, and returns null when
                // none is.
                return (IAPShopUIViewModel)(this.ViewModelObject);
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
