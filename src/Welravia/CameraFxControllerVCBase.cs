/*
 * View component that gives typed access to its owning view's camera manager view model.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Views;
namespace Welravia
{
    public class CameraFxControllerVCBase : ViewComponent {
        
        public CameraFxControllerVCBase() {
        }
        
        public virtual CameraManagerViewModel CameraManager {
            get {
                // The explicit cast throws InvalidCastException when the view holds another view
                // model type.
                return ((CameraManagerViewModel)(View.ViewModelObject));
            }
        }
    }

}
