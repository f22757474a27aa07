/*
 * View component that exposes its owning view's view model as the camera manager view model.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Views;
namespace Welravia
{
    public class UICameraFxControllerVCBase : ViewComponent {
        
        public UICameraFxControllerVCBase() {
        }
        
        public virtual CameraManagerViewModel CameraManager {
            get {
                // An explicit cast, so a view bound to another view model type throws
                // InvalidCastException.
                return ((CameraManagerViewModel)(View.ViewModelObject));
            }
        }
    }

}
