/*
 * Sends a PolyNav agent to a destination at a temporary speed and returns Running until the agent
 * reports that the destination was reached or was invalid. OnStart saves the agent's maxSpeed,
 * applies the shared speed, subscribes one callback to both agent events and sets the goal. The
 * callback restores the speed and marks the move complete, which OnUpdate turns into Success.
 * OnEnd unsubscribes and restores the saved speed, so the speed is also put back when the task is
 * interrupted.
 */
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PolyNav;

[TaskDescription("Using iso position.")]
[RequireComponent(typeof(IsoTransform))]
[TaskCategory("Welravia")]
public class MoveFindingPathWithSpeed : Action {

    public SharedGameObject target;
    public SharedVector3 destination;
    public SharedFloat speed;
    public enum moveBy{UsePosition, UseDirection};
    public moveBy moveMethod = moveBy.UsePosition;


    GameObject _oldTarget;
    IsoTransform _targetIso;
    PolyNavAgent _agent;

    float _oldSpeed;
    bool _moveComplete;

    public override void OnAwake()
    {
        base.OnAwake();
        // May be null here; OnStart then substitutes the task's own object and, seeing the
        // mismatch, refreshes the components.
        _oldTarget = target.Value;
        RefreshTargetComponent();
    }

    public override void OnStart()
    {
        if(target.Value == null)
        {
            target.Value = gameObject;
        }
        
        if(_oldTarget != target.Value)
        {
            _oldTarget = target.Value;
            RefreshTargetComponent();
        }

        if(_agent == null)
            return;

        _oldSpeed = _agent.maxSpeed;

        _agent.maxSpeed = speed.Value;
        _agent.OnDestinationReached += DestinationCallback;
        _agent.OnDestinationInvalid += DestinationCallback;

        Vector3 goal = destination.Value;
        if(moveMethod == moveBy.UseDirection )
        {
            // In direction mode the destination is an offset: with the target at iso (2,0,3) and
            // destination (1,0,0), the goal is (3,0,3) before conversion.
            goal += _targetIso.Position;
        }
        goal = goal.IsoToUnitySpace();
        
        _moveComplete = false;
        _agent.SetDestination(goal);
    }

    public override TaskStatus OnUpdate()
    {
        if(_agent == null)
        {
            return  TaskStatus.Failure;
        }

        if (_moveComplete)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }


    public override void OnEnd()
    {
        if(_agent == null)
            return;

        _agent.OnDestinationReached -= DestinationCallback;
        _agent.OnDestinationInvalid -= DestinationCallback;
        _agent.maxSpeed = _oldSpeed;
    }

    public void DestinationCallback()
    {
        _agent.maxSpeed = _oldSpeed;
        _moveComplete = true;
    }

    void RefreshTargetComponent(){
        if (_oldTarget != null)
        {
            _agent = _oldTarget.GetComponentInParent<PolyNavAgent>();
            _targetIso = _oldTarget.GetComponentInParent<IsoTransform>();
        }
    }
}
