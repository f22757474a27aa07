/*
 * Behavior tree action that counts the agent's direct children whose own active flag is set,
 * ignoring the state of their parents, and stores the count in a shared int.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetActiveChildCount : Action
{
    public SharedInt result;
    public override TaskStatus OnUpdate()
    {
        result.Value = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                result.Value++;
            }
        }
        return TaskStatus.Success;
    }
}
