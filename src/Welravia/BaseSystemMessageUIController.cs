using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	/// <summary>
	///  This class can be used to extend the BaseSystemMessageUIController class.
	/// </summary>
	public class BaseSystemMessageUIController : BaseSystemMessageUIControllerBase
	{
		public override void InitializeBaseSystemMessageUI(BaseSystemMessageUIViewModel viewModel)
		{
			base.InitializeBaseSystemMessageUI(viewModel);
		}
	}
}
