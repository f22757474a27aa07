/*
 * Declares commands: SetupObjectCommand carries a GameObject, while SetObjectStatusCommand holds
 * no data and derives from no command base.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
	public class SetupObjectCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
		private GameObject _Argument;		
		public GameObject Argument
		{
			get
			{
				return _Argument;
			}
			set
			{
				_Argument = value;
			}
		}
	}

	public class SetObjectStatusCommand
	{
	}
}
