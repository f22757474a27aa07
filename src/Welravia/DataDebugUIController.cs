namespace Welravia {
    /// <summary>
    /// Allows customizations to the DataDebugUIController
    /// </summary>
    public class DataDebugUIController : DataDebugUIControllerBase {
        public DataDebugUIController() {
        }
        /// <summary>
        /// This method is called whenever a DataDebugUI is initialized
        /// </summary>
        public override void InitializeDataDebugUI(DataDebugUIViewModel viewModel) {
            base.InitializeDataDebugUI(viewModel);
        }
    }
}
