/*
 * Game message UI controller whose only override passes initialization to the base class without
 * adding any steps.
 */
using UnityEngine;

namespace Welravia
{

    public class GameMessageUIController : GameMessageUIControllerBase
    {
        public GameMessageUIController() : base()
        {
        }

        public override void InitializeGameMessageUI(GameMessageUIViewModel viewModel)
        {
            base.InitializeGameMessageUI(viewModel);
        }
    }
}
