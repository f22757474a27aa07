/*
 * Calls only the base InitializeEnding, which registers the view model with
 * EndingViewModelManager; without that call, EndingViewModels would miss it.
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
    public partial class EndingController : EndingControllerBase
    {
        public override void InitializeEnding(EndingViewModel viewModel)
        {
            base.InitializeEnding(viewModel);

        }
    }
}
