/*
 * Behavior tree action that stores the agent's direct parent in a shared variable, failing when
 * the agent has no parent.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetParentObject : Action
{
    public SharedGameObject result;

    public override TaskStatus OnUpdate()
    {
        if(transform.parent != null)
        {
            result.Value = transform.parent.gameObject;
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
