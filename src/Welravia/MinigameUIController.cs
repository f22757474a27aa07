/*
 * Minigame UI controller with an empty constructor and an initialization override that only calls
 * the base.
 */
using UnityEngine;

namespace Welravia
{
    public class MinigameUIController : MinigameUIControllerBase
    {
        public MinigameUIController() : base()
        {
            
            
        }

        public override void InitializeMinigameUI(MinigameUIViewModel viewModel)
        {
            base.InitializeMinigameUI(viewModel);
        }


    }
}
