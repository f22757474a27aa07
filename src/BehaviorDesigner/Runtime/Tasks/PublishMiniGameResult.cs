/*
 * Behavior tree action that turns the result chosen in the inspector into one message on the
 * uFrame kernel: events for success and over, and commands for finish and prepare.
 */
using System;
using Welravia;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("Welravia/Minigame")]
	[TaskDescription("Publish Mini Game Status ( Success, Over, Finish, Prepare")]
	public class PublishMiniGameResult : Action
	{
		public MinigameResult result;

		public PublishMiniGameResult()
		{
			
		}

		public override void OnReset()
		{
			// Resetting to None means a reused task publishes nothing until a result is chosen.
			this.result = MinigameResult.None;
		}

		public override TaskStatus OnUpdate()
		{
			switch(this.result)
			{
				case MinigameResult.Success:
					uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance, new MinigameSuccessEvent());
					break;

				case MinigameResult.Over:
					uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance, new MinigameOverEvent());
					break;

				case MinigameResult.Finish:
					// The dialogue sequencer commands for minigames listen for this command to
					// restore the previous game status and stop.
					uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance, new FinishMinigameCommand());
					break;

				case MinigameResult.Prepare:
					uFrame.Kernel.uFrameKernelExtensions.Publish(uFrame.Kernel.uFrameKernel.Instance, new PrepareMinigameCommand());
					break;
			}

			// None matches no case, yet the task still succeeds.
			return TaskStatus.Success;
		}
	}
}
