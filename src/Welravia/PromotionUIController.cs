/*
 * Promotion UI controller whose initialization override simply calls the base class and adds
 * nothing.
 */
using UnityEngine;

namespace Welravia
{

    public class PromotionUIController : PromotionUIControllerBase
    {
        public PromotionUIController() : base()
        {
        }

        public override void InitializePromotionUI(PromotionUIViewModel viewModel)
        {
            base.InitializePromotionUI(viewModel);
        }
    }
}
