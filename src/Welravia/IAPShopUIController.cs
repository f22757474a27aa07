/*
 * IAPShopUI controller whose initialization override only calls the base implementation and adds
 * nothing else.
 */
using UnityEngine;

namespace Welravia
{

    public class IAPShopUIController : IAPShopUIControllerBase
    {
        public IAPShopUIController() : base()
        {
        }

        public override void InitializeIAPShopUI(IAPShopUIViewModel viewModel)
        {
            base.InitializeIAPShopUI(viewModel);
        }
    }
}
