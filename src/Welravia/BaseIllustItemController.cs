using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	/// <summary>
	///  This class can be used to extend the BaseIllustItemController class.
	/// </summary>
	public class BaseIllustItemController : BaseIllustItemControllerBase
	{
		public override void InitializeBaseIllustItem(BaseIllustItemViewModel viewModel)
		{
			base.InitializeBaseIllustItem(viewModel);
		}
	}
}
