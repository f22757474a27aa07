/*
 * Dialogue sequencer command that switches the game status to Minigame without starting any
 * particular minigame, then waits until a finish command arrives, returns to the previous status
 * and stops.
 */
using System;
using UnityEngine;
using uFrame.Kernel;
using UniRx;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandStartMinigame : MMSequencerCommand
	{
		public SequencerCommandStartMinigame() : base()
		{

		}

		public void Start()
		{
			Debug.Log("StartMinigame");
			this.OnEvent<FinishMinigameCommand>().Subscribe(_ => 
			{
				this.FinishMinigame();
			}).DisposeWith(this);

			this.Publish(new Welravia.GameStatusChangeCommand { NextStatus = Welravia.GameStatus.Minigame });
		}

		void FinishMinigame()
		{
			this.Publish(new Welravia.GameStatusChangeToPrevStatusCommand());	
			Debug.Log("StartMinigame End");
			Stop();
		}
	}
}
