/*
 * Camera manager controller that keeps the base registration and adds no behaviour of its own.
 */
namespace Welravia
{
    public class CameraManagerController : CameraManagerControllerBase
    {

        public override void InitializeCameraManager(CameraManagerViewModel viewModel)
        {
            base.InitializeCameraManager(viewModel);
        }

    }
}
