/*
 * Extends BaseGameMessageUIControllerBase; the single override forwards each view model to the
 * base initializer and does no further work.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	public class BaseGameMessageUIController : BaseGameMessageUIControllerBase
	{
		public override void InitializeBaseGameMessageUI(BaseGameMessageUIViewModel viewModel)
		{
			base.InitializeBaseGameMessageUI(viewModel);
		}
	}
}
