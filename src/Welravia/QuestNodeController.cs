/*
 * Concrete quest node controller. Its initializer only runs the base version, which adds the view
 * model to the injected QuestNode manager.
 */
namespace Welravia {
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.Services;
    using uFrame.IOC;
    
    public class QuestNodeController : QuestNodeControllerBase {

        public override void InitializeQuestNode(QuestNodeViewModel viewModel) {
            base.InitializeQuestNode(viewModel);
        }
    }
}
