/*
 * Settings UI controller whose initialization override only calls the base version and adds
 * nothing.
 */
using UnityEngine;

namespace Welravia
{

    public class SettingsUIController : SettingsUIControllerBase
    {
        public SettingsUIController() : base()
        {

        }

        public override void InitializeSettingsUI(SettingsUIViewModel viewModel)
        {
            base.InitializeSettingsUI(viewModel);
        }


    }
}
