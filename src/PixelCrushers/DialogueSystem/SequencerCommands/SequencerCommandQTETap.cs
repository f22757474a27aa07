/*
 * Dialogue sequencer command for the tap minigame: it sets the game status to Minigame, starts the
 * tap minigame numbered by the first parameter, and when a finish command arrives returns to the
 * previous status and stops.
 */
using System;
using UnityEngine;
using uFrame.Kernel;
using UniRx;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandQTETap : MMSequencerCommand
	{
		public SequencerCommandQTETap() : base()
		{

		}

		public void Start()
		{
			Debug.Log("Start TapMinigame");
			this.Publish(new Welravia.GameStatusChangeCommand { NextStatus = Welravia.GameStatus.Minigame });
			this.Publish(new StartMinigameCommand { MinigameCategory = Welravia.MinigameCategory.Tap, MinigameNumber = GetParameterAsInt(0) });
			this.OnEvent<FinishMinigameCommand>().Subscribe(_ => 
				{
					this.FinishMinigame();
				}).DisposeWith(this);
		}

		void FinishMinigame()
		{
			this.Publish(new Welravia.GameStatusChangeToPrevStatusCommand());
			Debug.Log("TapMinigame End");
			Stop();
		}
	}
}
