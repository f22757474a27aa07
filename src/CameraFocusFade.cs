/*
 * Publishes a SetFOWFilterCommand with the given size and duration when the task starts. The task
 * stays Running until the command's end callback sets fxEnd, and no timeout is kept here, so it
 * waits only on that callback.
 */
using UnityEngine;

using uFrame.Kernel;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Camera")]
public class CameraFocusFade : BehaviorDesigner.Runtime.Tasks.Action
{
    public float focusSize;
    public float duration;

    private bool fxEnd;

    public override void OnStart()
    {
        base.OnStart();
        this.fxEnd = false;
        uFrameKernel.Instance.Publish(new SetFOWFilterCommand()
        {
            Size = this.focusSize,
            Duration = this.duration,
            EndCallback = () => { this.fxEnd = true; }
        });
    }

    public override TaskStatus OnUpdate()
    {
        return fxEnd ? TaskStatus.Success : TaskStatus.Running;
    }
}
