/*
 * Publishes a ZoomCameraCommand in OnStart whose callback marks the zoom as finished. Depending on
 * shouldWaitFxEnd, OnUpdate either succeeds straight away or keeps running until that callback
 * fires.
 */
using UnityEngine;
using uFrame.Kernel;
using Welravia;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia/Camera")]
public class CameraFxZoom : BehaviorDesigner.Runtime.Tasks.Action
{
    [BehaviorDesigner.Runtime.Tasks.Tooltip("Should wait for fx end?")]
    public bool shouldWaitFxEnd = true;
    public float duration;
    
    public float ratio;

    private bool _zoomEnd;

    public override void OnStart()
    {
        base.OnStart();
        // Cleared before publishing so that a value left over from the last run does not end this
        // one at once.
        this._zoomEnd = false;
        uFrameKernel.Instance.Publish(new ZoomCameraCommand(this.ratio, this.duration, () => { this._zoomEnd = true; }));
    }

    public override TaskStatus OnUpdate()
    {
        if (!this.shouldWaitFxEnd)
        {
            return TaskStatus.Success;
        }

        return this._zoomEnd ? TaskStatus.Success : TaskStatus.Running;
    }

    public override void OnBehaviorComplete()
    {
        this._zoomEnd = false;
    }
}
