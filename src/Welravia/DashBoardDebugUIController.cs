namespace Welravia {
    /// <summary>
    /// Allows customizations to the DashBoardDebugUIController
    /// </summary>
    public class DashBoardDebugUIController : DashBoardDebugUIControllerBase {
        public DashBoardDebugUIController() {
        }
        /// <summary>
        /// This method is called whenever a DashBoardDebugUI is initialized
        /// </summary>
        public override void InitializeDashBoardDebugUI(DashBoardDebugUIViewModel viewModel) {
            base.InitializeDashBoardDebugUI(viewModel);
        }
    }
}
