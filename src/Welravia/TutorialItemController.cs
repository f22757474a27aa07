/*
 * Tutorial item controller whose initialization override only calls the base implementation and
 * adds nothing.
 */
using UnityEngine;

namespace Welravia
{
    public class TutorialItemController : TutorialItemControllerBase
    {
        public TutorialItemController() : base()
        {
        }

        public override void InitializeTutorialItem(TutorialItemViewModel viewModel)
        {
            base.InitializeTutorialItem(viewModel);
        }
    }
}
