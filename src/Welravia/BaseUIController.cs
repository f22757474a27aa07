/*
 * Adds nothing to BaseUIControllerBase; BaseSystemMessageUIControllerBase builds on it.
 */
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;

namespace Welravia
{
	public class BaseUIController : BaseUIControllerBase
	{
		 
	 
	}
}
