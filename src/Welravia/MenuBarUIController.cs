/*
 * Menu bar UI controller whose initialization override only calls the base and adds no steps.
 */
using UnityEngine;

namespace Welravia
{
    public class MenuBarUIController : MenuBarUIControllerBase
    {
        public MenuBarUIController() : base()
        {
        }

        public override void InitializeMenuBarUI(MenuBarUIViewModel viewModel)
        {
            base.InitializeMenuBarUI(viewModel);
        }
    }
}
