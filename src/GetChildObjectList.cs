/*
 * Behavior tree action that refills a shared list with all direct children of the agent in sibling
 * order.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetChildObjectList : Action
{

    public SharedGameObjectList result;

    public override TaskStatus OnUpdate()
    {
        // Clearing first keeps results from piling up across runs.
        result.Value.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            result.Value.Add(transform.GetChild(i).gameObject);
        }
        return TaskStatus.Success;
    }
}
