/*
 * Sets maxSpeed of the PolyNavAgent on the target or its parents to the shared speed in one
 * update, and fails when no agent is found.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PolyNav;

[RequireComponent(typeof(IsoTransform))]
[TaskCategory("Welravia")]
public class ChangeMoveSpeed : Action {

    public SharedGameObject target;
    public SharedFloat speed;

    PolyNavAgent _agent;

    public override void OnStart()
    {
        // Looked up on every start so a changed target is picked up; a null target leaves no
        // agent.
        _agent = target.Value != null ? target.Value.GetComponentInParent<PolyNavAgent>() : null;
    }

    public override TaskStatus OnUpdate()
    {
        if(target == null)
        {
            return  TaskStatus.Failure;
        }

        if(_agent == null)
        {
            return  TaskStatus.Failure;
        }

        _agent.maxSpeed = speed.Value;

        return TaskStatus.Success;
    }
}
