/*
 * Touch minigame UI controller with an empty constructor and an initialization override that just
 * calls the base.
 */
using UnityEngine;

namespace Welravia
{

    public class TouchMinigameUIController : TouchMinigameUIControllerBase
    {
        public TouchMinigameUIController() : base()
        {
        }

        public override void InitializeTouchMinigameUI(TouchMinigameUIViewModel viewModel)
        {
            base.InitializeTouchMinigameUI(viewModel);
            
            


        }
    }
}
