/*
 * Publishes either a ClearFOWFilterCommand or a SetFOWFilterCommand when the task starts, chosen
 * by size. It returns Running until that command's end callback sets fxEnd.
 */
using UnityEngine;
using uFrame.Kernel;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Camera")]
public class CameraFOWFx : BehaviorDesigner.Runtime.Tasks.Action
{
    public float size;
    public float duration;

    private bool fxEnd;

    public override void OnStart()
    {
        base.OnStart();
        this.fxEnd = false;

        // Sizes above 0.9 clear the filter instead of setting it: 1.0 clears, while 0.5 publishes
        // a set command with Size 0.5.
        if(this.size > 0.9f)
        {
            uFrameKernel.Instance.Publish(new ClearFOWFilterCommand()
            {
                Duration = this.duration,
                EndCallback = () => { this.fxEnd = true; }
            });
        }
        else
        {
            uFrameKernel.Instance.Publish(new SetFOWFilterCommand()
            {
                Size = this.size,
                Duration = this.duration,
                EndCallback = () => { this.fxEnd = true; }
            });
        }
    }

    public override TaskStatus OnUpdate()
    {
        return fxEnd ? TaskStatus.Success : TaskStatus.Running;
    }
}
