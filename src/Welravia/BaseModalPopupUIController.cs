/*
 * Extends BaseModalPopupUIControllerBase; its initializer override only delegates to the base
 * implementation with the same view model.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	public  class BaseModalPopupUIController : BaseModalPopupUIControllerBase
	{
		public override void InitializeBaseModalPopupUI(BaseModalPopupUIViewModel viewModel)
		{
			base.InitializeBaseModalPopupUI(viewModel);
		}
	}
}
