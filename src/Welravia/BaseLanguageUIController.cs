/*
 * Extends BaseLanguageUIControllerBase; the initializer override only hands the view model to the
 * base class and adds no logic.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	public class BaseLanguageUIController : BaseLanguageUIControllerBase
	{
		public override void InitializeBaseLanguageUI(BaseLanguageUIViewModel viewModel)
		{
			base.InitializeBaseLanguageUI(viewModel);
		}

	}
}
