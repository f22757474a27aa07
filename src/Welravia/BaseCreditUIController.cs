/*
 * Extends BaseCreditUIControllerBase; its one override passes the view model straight to the base
 * initializer and adds nothing else.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	public class BaseCreditUIController : BaseCreditUIControllerBase
	{
		public override void InitializeBaseCreditUI(BaseCreditUIViewModel viewModel)
		{
			base.InitializeBaseCreditUI(viewModel);
		}
	}
}
