/*
 * A gallery view built on its gallery base. It declares IllustGalleryUIViewModel as its model type
 * and offers a typed accessor, while initialization and binding pass through to the base
 * unchanged.
 */
namespace Welravia {
    
    
    public class IllustGalleryUIViewBase : BaseIllustGalleryUIViewBase {
        
        public override string DefaultIdentifier {
            get {
                return base.DefaultIdentifier;
            }
        }
        
        public override System.Type ViewModelType {
            get {
                return typeof(IllustGalleryUIViewModel);
            }
        }
        
        public IllustGalleryUIViewModel IllustGalleryUI {
            get {
                // A direct cast that throws if the bound model is another type, and yields null
                // when nothing is bound.
                return (IllustGalleryUIViewModel)(this.ViewModelObject);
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
