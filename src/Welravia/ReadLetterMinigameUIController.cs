/*
 * Read-letter minigame UI controller whose initialization override just calls the base version,
 * adding no steps.
 */
using UnityEngine;

namespace Welravia
{
    public class ReadLetterMinigameUIController : ReadLetterMinigameUIControllerBase
    {
        public ReadLetterMinigameUIController() : base()
        {
        }

        public override void InitializeReadLetterMinigameUI(ReadLetterMinigameUIViewModel viewModel)
        {
            base.InitializeReadLetterMinigameUI(viewModel);
        }
    }
}
