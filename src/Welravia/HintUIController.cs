/*
 * Hint UI controller whose initialization override only defers to the base and adds nothing.
 */
using UnityEngine;

namespace Welravia
{
    public class HintUIController : HintUIControllerBase
    {
        public HintUIController() : base()
        {

        }

        public override void InitializeHintUI(HintUIViewModel viewModel)
        {
            base.InitializeHintUI(viewModel);


        }


    }
}
