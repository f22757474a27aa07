/*
 * Currency UI controller whose initialization override only calls the base version and adds
 * nothing.
 */
using UnityEngine;

namespace Welravia
{

    public class CurrencyUIController : CurrencyUIControllerBase
    {
        public CurrencyUIController() : base()
        {
        }

        public override void InitializeCurrencyUI(CurrencyUIViewModel viewModel)
        {
            base.InitializeCurrencyUI(viewModel);
        }
    }
}
