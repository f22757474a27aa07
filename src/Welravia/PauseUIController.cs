/*
 * Pause UI controller whose initialization override only calls the base; nothing else in the class
 * adds behaviour.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using uFrame.IOC;

namespace Welravia
{
    public class PauseUIController : PauseUIControllerBase
    {

        public PauseUIController() : base()
        {

        }

        public override void InitializePauseUI(PauseUIViewModel viewModel)
        {
            base.InitializePauseUI(viewModel);
        }



    }

}
