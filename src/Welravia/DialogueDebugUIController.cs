namespace Welravia {
    /// <summary>
    /// Allows customizations to the DialogueDebugUIController
    /// </summary>
    public class DialogueDebugUIController : DialogueDebugUIControllerBase {
        public DialogueDebugUIController() {
        }
        /// <summary>
        /// This method is called whenever a DialogueDebugUI is initialized
        /// </summary>
        public override void InitializeDialogueDebugUI(DialogueDebugUIViewModel viewModel) {
            base.InitializeDialogueDebugUI(viewModel);
        }
    }
}
