namespace Welravia {
    
    
    /// <summary>
    /// Allows customizations to the DebugUIRootController
    /// </summary>
    public class DebugUIRootController : DebugUIRootControllerBase {
        
        public DebugUIRootController() {
        }
        
        /// <summary>
        /// This method is called whenever a DebugUIRoot is initialized
        /// </summary>
        public override void InitializeDebugUIRoot(DebugUIRootViewModel viewModel) {
            base.InitializeDebugUIRoot(viewModel);
        }
    }
}
