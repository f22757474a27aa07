/*
 * Publishes one ShakeCameraCommand through the uFrame kernel with the X/Y amplitude, speed and
 * duration. It succeeds at once and does not wait for the shake to finish.
 */
using UnityEngine;
using uFrame.Kernel;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Camera")]
public class CameraFxShake : BehaviorDesigner.Runtime.Tasks.Action
{
    public float shakeX;

    public float shakeY;

    public float speed;
    public float duration;

	public override void OnAwake ()
	{
		base.OnAwake ();
	}

    public override TaskStatus OnUpdate()
    {
        uFrameKernel.Instance.Publish(new ShakeCameraCommand(new Vector2(this.shakeX, this.shakeY), this.speed, this.duration));

        return TaskStatus.Success;
    }
}
