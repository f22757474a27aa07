using uFrame.Kernel;
using uFrame.Kernel.MVP;
using uFrame.IOC;
using uFrame.Injection;
using uFrame.Kernel.WorkspaceProviders;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using Neptune.Odin.Services;
using Neptune.Odin.Serialization;
using Welravia;
using DG.Tweening;
using uFrame.MVVM;
using uFrame.Json;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameDataEditor;
				
namespace Welravia
{
	public class GameUIServiceBase : SystemServiceMonoBehavior
	{
		public override void Setup()
		{
			base.Setup();
			
		}
	}
}
