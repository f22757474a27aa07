/*
 * Behavior tree action that writes the agent's own GameObject into a shared variable, failing only
 * when that variable is marked None.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetSelfObject : Action
{

    public SharedGameObject result;

    public override TaskStatus OnUpdate()
    {
        result.Value = gameObject;
        if (result.IsNone)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
