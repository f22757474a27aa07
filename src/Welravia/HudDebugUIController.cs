namespace Welravia {
    
    
    /// <summary>
    /// Allows customizations to the HudDebugUIController
    /// </summary>
    public class HudDebugUIController : HudDebugUIControllerBase {
        
        public HudDebugUIController() {
        }
        
        /// <summary>
        /// This method is called whenever a HudDebugUI is initialized
        /// </summary>
        public override void InitializeHudDebugUI(HudDebugUIViewModel viewModel) {
            base.InitializeHudDebugUI(viewModel);
        }
    }
}
