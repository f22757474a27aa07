/*
 * Drives the PolyNavAgent found on this object or a parent toward the target for a fixed duration.
 * While it runs, the agent's stopping distance, max speed and slowing distance are replaced with
 * the task's values. The originals are read once in OnAwake and written back in
 * OnBehaviorComplete. Without an agent the task logs an error and fails, with no direct-movement
 * fallback.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;


[TaskCategory("WelraVia")]
[RequireComponent(typeof(IsoTransform))]
public class FollowTargetWithPolyNavAgent : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject target;
     
    public float maxSpeed;

    public float stoppingDistance;

    public float slowingDistance;

    public float duration;

    private GameObject _oldTarget;
    private IsoTransform _targetIsoObj;
    private IsoTransform _thisIsoObj;

    private float _elapsedTime;

    private PolyNav.PolyNavAgent _agent;

    /// <summary>
    /// Captured before any override so that the agent returns to its own settings when the tree
    /// completes.
    /// </summary>
    private float _originalStoppingDistance;

    private float _originalMaxSpeed;

    private float _originalSlowingDistance;

    public override void OnAwake()
    {
        base.OnAwake();
        this._oldTarget = target.Value;
        this.GetComponentsFromTarget();
        this._thisIsoObj = transform.GetComponentInParent<IsoTransform>();
        this._agent = this.transform.GetComponentInParent<PolyNav.PolyNavAgent>();

        if (this._agent)
        {
            this._originalStoppingDistance = this._agent.stoppingDistance;
            this._originalMaxSpeed = this._agent.maxSpeed;
            this._originalSlowingDistance = this._agent.slowingDistance;
        }
    }

    public override void OnStart()
    {
        if (this._oldTarget != target.Value)
        {
            this._oldTarget = target.Value;
            this.GetComponentsFromTarget();
        }

        this._elapsedTime = 0;

        if (this._agent != null && target.Value != null)
        {
            // The destination is the target's position when the task starts; later movement by the
            // target is not tracked during this run. The callback stops the agent whatever result
            // it receives.
            this._agent.SetDestination(target.Value.transform.position, _ =>
            {
                _agent.Stop();
            });

            // These overrides stay in force until OnBehaviorComplete, even after this task has
            // succeeded.
            this._agent.stoppingDistance = this.stoppingDistance;
            this._agent.maxSpeed = this.maxSpeed;
            this._agent.slowingDistance = this.slowingDistance;
        }
    }

    private void GetComponentsFromTarget()
    {
        if (this._oldTarget != null)
        {
            this._targetIsoObj = this._oldTarget.GetComponentInParent<IsoTransform>();
        }
    }


    public override TaskStatus OnUpdate()
    {
        if (this._agent != null)
        {
            if (this._oldTarget == null)
            {
                return TaskStatus.Failure;
            }

            this._elapsedTime += Time.deltaTime;

            // Example: with a duration of 3, the task succeeds on the first update after three
            // seconds have built up, whether or not the agent has arrived.
            if (this._elapsedTime < this.duration)
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }

        Debug.LogError("PolyNavAgen is null.", gameObject);

        return TaskStatus.Failure;
    }

    public override void OnBehaviorComplete()
    {
        base.OnBehaviorComplete();
        if (this._agent != null)
        {
            this._agent.stoppingDistance = this._originalStoppingDistance;
            this._agent.maxSpeed = this._originalMaxSpeed;
            this._agent.slowingDistance = this._originalSlowingDistance;
        }
    }
}
