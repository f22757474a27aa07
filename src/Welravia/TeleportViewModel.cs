/*
 * Declares command payloads: SetPlayerCharacterCommand carries a PlayableCharacter and
 * SetupNextLevelCommand carries nothing.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
	public class SetPlayerCharacterCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
		private PlayableCharacter _PlayerCharacter;		
		public PlayableCharacter PlayerCharacter
		{
			get
			{
				return _PlayerCharacter;
			}
			set
			{
				_PlayerCharacter = value;
			}
		}
	}

	public class SetupNextLevelCommand : uFrame.MVVM.ViewModels.ViewModelCommand
	{
	}
}
