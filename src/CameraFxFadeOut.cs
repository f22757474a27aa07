/*
 * Fades the screen to black by publishing a full-type SetColorFilterCommand when the task starts.
 * It then returns Running on each update until the command's end callback sets fxEnd.
 */
using UnityEngine;
using uFrame.Kernel;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Camera")]
public class CameraFxFadeOut : BehaviorDesigner.Runtime.Tasks.Action
{
    public float duration;

    private bool fxEnd;

    public override void OnStart()
    {
        base.OnStart();
        // Cleared on every start so that a repeated run waits for its own callback.
        this.fxEnd = false;
        uFrameKernel.Instance.Publish(new SetColorFilterCommand()
        {
            Type = ColorFilterType.Full,
            Color = Color.black,
            Duration = this.duration,
            EndCallback = () => { this.fxEnd = true; }
        });
    }

    public override TaskStatus OnUpdate()
    {
        return fxEnd ? TaskStatus.Success : TaskStatus.Running;
    }
}
