namespace Welravia {
    /// <summary>
    /// Allows customizations to the BaseConvenienceDebugUIController
    /// </summary>
    public class BaseConvenienceDebugUIController : BaseConvenienceDebugUIControllerBase {
        public BaseConvenienceDebugUIController() {
        }
        /// <summary>
        /// This method is called whenever a BaseConvenienceDebugUI is initialized
        /// </summary>
        public override void InitializeBaseConvenienceDebugUI(BaseConvenienceDebugUIViewModel viewModel) {
            base.InitializeBaseConvenienceDebugUI(viewModel);
        }
    }
}
