/*
 * A service built on uFrame's system service MonoBehaviour; its Setup override only runs the base
 * setup.
 */
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.MVVM.Services;
using uFrame.Serialization;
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
