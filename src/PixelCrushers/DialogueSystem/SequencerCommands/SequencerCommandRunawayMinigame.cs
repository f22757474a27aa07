/*
 * Dialogue sequencer command that runs the escape minigame numbered by its first parameter. It
 * sets Minigame status, starts the minigame, and plays a follow sequence so that one companion
 * follows the player. When a finish command arrives, it plays the matching stop-follow sequence,
 * returns to the previous status and stops.
 */
using System;
using UnityEngine;
using uFrame.Kernel;
using UniRx;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandRunawayMinigame : MMSequencerCommand
	{
		/// <summary>
		/// The number is kept from Start so that FinishMinigame picks the same companion; numbers 3
		/// and 4 share one companion.
		/// </summary>
		int _minigameNumber = -1;
		string _followSequence = string.Empty;

		public SequencerCommandRunawayMinigame() : base()
		{

		}


		public void Start()
		{
			Debug.Log("Start RunawayMinigame");
			_minigameNumber = GetParameterAsInt(0);

			this.Publish(new Welravia.GameStatusChangeCommand { NextStatus = Welravia.GameStatus.Minigame });
			this.Publish(new StartMinigameCommand { MinigameCategory = Welravia.MinigameCategory.Runaway, MinigameNumber = _minigameNumber});

			switch(_minigameNumber)
			{
				case 1:
					_followSequence = "FollowTarget(Christine, Player)";
					break;

				case 2:
					_followSequence = "FollowTarget(Melek, Player)";
					break;

				case 3:
				case 4:
					_followSequence = "FollowTarget(Daroga, Player)";
					break;
			}

			// The sequence runs as a separate dialogue sequence, not as part of this command.
			DialogueManager.PlaySequence(_followSequence);

			this.OnEvent<FinishMinigameCommand>().Subscribe(_ => 
				{
					this.FinishMinigame();
				}).DisposeWith(this);
		}

		void FinishMinigame()
		{
			switch(_minigameNumber)
			{
				case 1:
					_followSequence = "StopFollow(Christine)";
					break;

				case 2:
					_followSequence = "StopFollow(Melek)";
					break;

				case 3:
				case 4:
					_followSequence = "StopFollow(Daroga)";
					break;
			}

			DialogueManager.PlaySequence(_followSequence);
			this.Publish(new Welravia.GameStatusChangeToPrevStatusCommand());
			Debug.Log("RunawayMinigame End");
			Stop();
		}
	}
}
