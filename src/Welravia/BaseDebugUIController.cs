namespace Welravia {
    /// <summary>
    /// Allows customizations to the BaseDebugUIController
    /// </summary>
    public class BaseDebugUIController : BaseDebugUIControllerBase {
        public BaseDebugUIController() {
        }
        /// <summary>
        /// This method is called whenever a BaseDebugUI is initialized
        /// </summary>
        public override void InitializeBaseDebugUI(BaseDebugUIViewModel viewModel) {
            base.InitializeBaseDebugUI(viewModel);
        }
    }
}
