/*
 * Removes the full-type color filter by publishing a ClearColorFilterCommand over the given
 * duration. It returns Running until the command's end callback sets fxEnd, undoing what
 * CameraFxFadeOut sets.
 */
using UnityEngine;
using uFrame.Kernel;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Camera")]
public class CameraFxFadeIn : BehaviorDesigner.Runtime.Tasks.Action
{
    public float duration;

    private bool fxEnd;

    public override void OnStart()
    {
        base.OnStart();
        this.fxEnd = false;
        uFrameKernel.Instance.Publish(new ClearColorFilterCommand()
        {
            Type = ColorFilterType.Full,
            Duration = this.duration,
            EndCallback = () => { this.fxEnd = true; }
        });
    }

    public override TaskStatus OnUpdate()
    {
        return fxEnd ? TaskStatus.Success : TaskStatus.Running;
    }
}
