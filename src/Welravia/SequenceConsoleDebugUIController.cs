namespace Welravia {
    
    
    /// <summary>
    /// Allows customizations to the SequenceConsoleDebugUIController
    /// </summary>
    public class SequenceConsoleDebugUIController : SequenceConsoleDebugUIControllerBase {
        
        public SequenceConsoleDebugUIController() {
        }
        
        /// <summary>
        /// This method is called whenever a SequenceConsoleDebugUI is initialized
        /// </summary>
        public override void InitializeSequenceConsoleDebugUI(SequenceConsoleDebugUIViewModel viewModel) {
            base.InitializeSequenceConsoleDebugUI(viewModel);
        }
    }
}
