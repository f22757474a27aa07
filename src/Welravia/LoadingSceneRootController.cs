/*
 * Calls only the base InitializeLoadingSceneRoot, which adds the view model to its manager;
 * dropping that call would keep it out of LoadingSceneRootViewModels.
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
    public partial class LoadingSceneRootController : LoadingSceneRootControllerBase
    {
        public override void InitializeLoadingSceneRoot(LoadingSceneRootViewModel viewModel)
        {
            base.InitializeLoadingSceneRoot(viewModel);

        }
    }
}
