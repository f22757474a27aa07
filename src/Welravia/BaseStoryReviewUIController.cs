using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using Welravia;
using UnityEngine.SceneManagement;
using GameDataEditor;
namespace Welravia
{
	/// <summary>
	///  This class can be used to extend the BaseStoryReviewUIController class.
	/// </summary>
	public  class BaseStoryReviewUIController : BaseStoryReviewUIControllerBase
	{
	}
}
