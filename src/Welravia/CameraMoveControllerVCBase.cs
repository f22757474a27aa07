/*
 * View component exposing its owning view's view model as the camera manager view model.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Views;
namespace Welravia
{
    public class CameraMoveControllerVCBase : ViewComponent {
        
        public CameraMoveControllerVCBase() {
        }
        
        public virtual CameraManagerViewModel CameraManager {
            get {
                // The cast throws InvalidCastException if the view's view model is any other type.
                return ((CameraManagerViewModel)(View.ViewModelObject));
            }
        }
    }

}
