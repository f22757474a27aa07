/*
 * Moves this character toward the target for a fixed duration, in one of two ways. When
 * shouldUseAgent is set and a PolyNavAgent exists on this object or a parent, it sends the agent
 * to the target and only waits out the time. Otherwise it steps the IsoTransform straight at the
 * target on each update until it is within minDistance. The agent's stopping distance is replaced
 * in OnStart and restored in OnBehaviorComplete.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class ChaseTarget : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject target;

    public float speed;

    public float minDistance;

    public float duration;

    private GameObject _oldTarget;
    private IsoTransform _targetIsoObj;
    private IsoTransform _thisIsoObj;

    private float _elapsedTime;

    private PolyNav.PolyNavAgent _agent;

    /// <summary>
    /// The agent's own stopping distance, captured in OnAwake and written back when the tree
    /// completes.
    /// </summary>
    private float _oriMinDistance;

    public SharedBool shouldUseAgent = false;

    public override void OnAwake()
    {
        base.OnAwake();
        this._oldTarget = target.Value;
        this.GetComponentsFromTarget();
        this._thisIsoObj = transform.GetComponentInParent<IsoTransform>();
        this._agent = this.transform.GetComponentInParent<PolyNav.PolyNavAgent>();

        if (this._agent)
        {
            this._oriMinDistance = this._agent.stoppingDistance;
        }
    }

    public override void OnStart()
    {
        if (this._oldTarget != target.Value)
        {
            this._oldTarget = target.Value;
            this.GetComponentsFromTarget();
        }

        this._elapsedTime= 0;

        if (this._agent != null && this.shouldUseAgent.Value && target.Value != null)
        {
            // The destination is the target's position at the start only, so a moving target is
            // not followed. The callback stops the agent whatever result it receives.
            this._agent.SetDestination(target.Value.transform.position, _ => 
            {
                _agent.Stop();
            });

            this._agent.stoppingDistance = this.minDistance;
        }
    }

    private void GetComponentsFromTarget()
    {
        if (this._oldTarget != null)
        {
            this._targetIsoObj = this._oldTarget.GetComponentInParent<IsoTransform>();
        }
        else
        {
            this._targetIsoObj = null;
        }
    }


    public override TaskStatus OnUpdate()
    {
        if (this._agent != null && this.shouldUseAgent.Value)
        {
            if (this._oldTarget == null)
            {
                return TaskStatus.Failure;
            }

            this._elapsedTime += Time.deltaTime;

            // Succeeds once the duration has passed, even if the agent is still moving.
            if (this._elapsedTime < this.duration)
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }

        // Direction and distance are recomputed on every update, so the direct path follows a
        // moving target.
        if (_targetIsoObj == null)
        {
            return TaskStatus.Failure;
        }

        Vector3 direction = (_targetIsoObj.Position - _thisIsoObj.Position).normalized;
        float distance = Vector3.Distance(_targetIsoObj.Position, _thisIsoObj.Position);

        while (this._elapsedTime < this.duration)
        {
            this._elapsedTime += Time.deltaTime;

            // Inside minDistance the character stands still, but the task keeps running until the
            // duration ends; for example, with a minDistance of 1 and a distance of 0.8, no step
            // is taken.
            if (distance > this.minDistance)
            {
                this._thisIsoObj.Position += direction * this.speed * Time.deltaTime;
            }

            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }

    public override void OnBehaviorComplete()
    {
        base.OnBehaviorComplete();
        if (this._agent != null)
        {
            this._agent.stoppingDistance = this._oriMinDistance;
        }
    }
}
