/*
 * Behavior tree action that stores the agent's first child (index 0) in a shared variable, failing
 * when there are no children.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetChildObject : Action
{
    public SharedGameObject result;
		
	public override TaskStatus OnUpdate()
    {
        if(transform.childCount > 0)
        {
            result.Value = transform.GetChild(0).gameObject;
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
