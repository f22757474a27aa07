/*
 * Dialogue sequencer command that enters Minigame status and starts the swipe minigame whose
 * number is the first parameter; it keeps running until a finish command is published, then
 * restores the previous game status and stops.
 */
using System;
using UnityEngine;
using uFrame.Kernel;
using UniRx;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandQTESwipe : MMSequencerCommand
	{
		public SequencerCommandQTESwipe() : base()
		{

		}


		public void Start()
		{
			Debug.Log("Start QTESwipe");

			this.Publish(new Welravia.GameStatusChangeCommand { NextStatus = Welravia.GameStatus.Minigame });
			this.Publish(new StartMinigameCommand { MinigameCategory = Welravia.MinigameCategory.Swipe, MinigameNumber = GetParameterAsInt(0)});
			this.OnEvent<FinishMinigameCommand>().Subscribe(_ => 
				{
					this.FinishMinigame();
				}).DisposeWith(this);
		}

		void FinishMinigame()
		{
			this.Publish(new Welravia.GameStatusChangeToPrevStatusCommand());
			Debug.Log("QTESwipe End");
			Stop();
		}
	}
}
