/*
 * Calls only the base InitializeLevelManager, which adds the view model to
 * LevelManagerViewModelManager; dropping that call would hide it from LevelManagerViewModels.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.MVVM.ViewModels;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public partial class LevelManagerController : LevelManagerControllerBase
    {
        public override void InitializeLevelManager(LevelManagerViewModel viewModel)
        {
            base.InitializeLevelManager(viewModel);

        }
    }
}
