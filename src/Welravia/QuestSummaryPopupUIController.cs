/*
 * Concrete popup controller. Its initializer only calls the base version, which adds the view
 * model to the injected QuestSummaryPopupUI manager.
 */
namespace Welravia {
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    
    public class QuestSummaryPopupUIController : QuestSummaryPopupUIControllerBase {

        public override void InitializeQuestSummaryPopupUI(QuestSummaryPopupUIViewModel viewModel) {
            base.InitializeQuestSummaryPopupUI(viewModel);
        }
    }
}
