/*
 * Dialogue sequencer command that starts the letter-reading minigame numbered by its first
 * parameter, puts the game into Minigame status, and on a finish command restores the previous
 * status and ends.
 */
using System;
using UnityEngine;
using uFrame.Kernel;
using UniRx;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandLetterMinigame : MMSequencerCommand
	{
		public SequencerCommandLetterMinigame() : base()
		{

		}

		public void Start()
		{
			this.Publish(new StartMinigameCommand { MinigameNumber = GetParameterAsInt(0), MinigameCategory = Welravia.MinigameCategory.ReadLetter });
			this.Publish(new Welravia.GameStatusChangeCommand { NextStatus = Welravia.GameStatus.Minigame });
			// DisposeWith ties the subscription to this command's lifetime.
			this.OnEvent<FinishMinigameCommand>().Subscribe(_ => 
				{
					this.FinishMinigame();
				}).DisposeWith(this);
		}

		void FinishMinigame()
		{
			this.Publish(new Welravia.GameStatusChangeToPrevStatusCommand());
			Stop();
		}
	}
}
