namespace Welravia {
    
    
    /// <summary>
    /// Allows customizations to the LuaConsoleDebugUIController
    /// </summary>
    public class LuaConsoleDebugUIController : LuaConsoleDebugUIControllerBase {
        
        public LuaConsoleDebugUIController() {
        }
        
        /// <summary>
        /// This method is called whenever a LuaConsoleDebugUI is initialized
        /// </summary>
        public override void InitializeLuaConsoleDebugUI(LuaConsoleDebugUIViewModel viewModel) {
            base.InitializeLuaConsoleDebugUI(viewModel);
        }
    }
}
