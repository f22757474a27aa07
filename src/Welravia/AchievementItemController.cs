namespace Welravia
{
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using UnityEngine;
    using UnityEngine.EventSystems;
    
    /// <summary>
    /// This class is the controller for AchievementItemView and contains all of the user interface logic. Please refer to the reference guide for more details.
    /// </summary>
    public class AchievementItemController : AchievementItemControllerBase
    {
        /// <summary>
        /// This action is used to setup the event handlers for commands and bindings
        /// </summary>
        public override void InitializeAchievementItem(AchievementItemViewModel viewModel)
        {
            base.InitializeAchievementItem(viewModel);
        }
    }

}
