/*
 * Moves this object's IsoTransform straight away from the target's IsoTransform for a fixed time.
 * OnStart sets a direction, and each update then steps along it until runDistance / speed seconds
 * have passed.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class AwayFromTarget : Action
{
    public SharedGameObject target;

    public float speed;

    public float runDistance;

    /// <summary>
    /// Holds the last target seen; comparing it with target.Value lets OnStart fetch the
    /// IsoTransform again only when the shared variable has changed.
    /// </summary>
    private GameObject _oldTarget;
    private IsoTransform _targetIsoObj;
    private IsoTransform _thisIsoObj;

    private Vector3 _direction;
    private float _duration;
    private float _elapsedTime;

    public override void OnAwake()
    {
        base.OnAwake();
        this._oldTarget = target.Value;
        this.GetComponentFromTarget();
        this._thisIsoObj = this.GetComponent<IsoTransform>();
    }

    public override void OnStart ()
	{
        if (this._oldTarget != target.Value)
        {
            this._oldTarget = target.Value;
            this.GetComponentFromTarget();
        }

        if (this._targetIsoObj != null)
        {
            // The direction is fixed here at the start, so later movement by the target does not
            // steer the flight.
            this._direction = (_thisIsoObj.Position - _targetIsoObj.Position).normalized;
        }
        // Example: a runDistance of 4 and a speed of 2 give a duration of 2 seconds.
        this._duration = this.runDistance / this.speed;
        this._elapsedTime = 0;
	}

    // Returns a task status of success once after the specified time has elapse
    public override TaskStatus OnUpdate()
    {
        if (this._targetIsoObj == null)
        {
            return TaskStatus.Failure;
        }

        // The loop body always returns, so this acts as a single check: each update adds one
        // frame's time and one frame's step.
        while (this._elapsedTime < this._duration)
        {
            this._elapsedTime += Time.deltaTime;
            this._thisIsoObj.Position += this._direction * this.speed * Time.deltaTime;
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }

    private void GetComponentFromTarget()
    {
        if (this._oldTarget != null)
        {
            this._targetIsoObj = this._oldTarget.GetComponent<IsoTransform>();
        }
        else
        {
            this._targetIsoObj = null;
        }
    }
}
