/*
 * Pans the camera to a named object's position and keeps the task running until the published
 * camera command reports completion through its callback. If the object cannot be found, nothing
 * is published and the task fails on its next update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Welravia;
using BehaviorDesigner.Runtime;
using uFrame.Kernel;


namespace BehaviorDesigner.Runtime.Tasks
{
	public class CameraMove : Action
	{
		public ObjectType targetType;
		public SharedString targetName;

		public SharedFloat moveSpeed;
		public SharedFloat waitDuration;

		bool _finishCameraMove = false;
		bool _shouldReturnFail = false;
		public override void OnStart()
		{
			GameObject targetObj = MMTools.GetObject(targetType, targetName.Value);
			if (targetObj == null)
			{
				Debug.LogError("can't find target object");
				_shouldReturnFail = true;
				return;
			}

			Vector3 target = targetObj.transform.position;

			_finishCameraMove = false;
			uFrameKernel.Instance.Publish(new MoveRoundCameraCommand(target, moveSpeed.Value, waitDuration.Value, moveSpeed.Value, () =>
			{
				_finishCameraMove = true;
			}));
		}

		public override TaskStatus OnUpdate()
		{
			// A set fail flag always wins over completion.
			if (_finishCameraMove && _shouldReturnFail == false)
			{
				return TaskStatus.Success;
			}
			if (_shouldReturnFail)
			{
				return TaskStatus.Failure;
			}
			return TaskStatus.Running;
		}

		public override void OnBehaviorComplete()
		{
			_finishCameraMove = false;
			_shouldReturnFail = false;
		}

		/// <summary>
		/// Both flags are cleared so a later run starts fresh, since OnStart clears only the finish
		/// flag.
		/// </summary>
		public override void OnEnd()
		{
			_finishCameraMove = false;
			_shouldReturnFail = false;
		}


	}

}
