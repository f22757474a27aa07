namespace Welravia {
    
    
    /// <summary>
    /// Allows customizations to the LevelSelectionDebugUIController
    /// </summary>
    public class LevelSelectionDebugUIController : LevelSelectionDebugUIControllerBase {
        
        public LevelSelectionDebugUIController() {
        }
        
        /// <summary>
        /// This method is called whenever a LevelSelectionDebugUI is initialized
        /// </summary>
        public override void InitializeLevelSelectionDebugUI(LevelSelectionDebugUIViewModel viewModel) {
            base.InitializeLevelSelectionDebugUI(viewModel);
        }
    }
}
