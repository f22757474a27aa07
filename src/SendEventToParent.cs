/*
 * Sends a named event to every BehaviorTree on the immediate parent of the task's object; trees on
 * higher ancestors or on the object itself receive nothing.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
[TaskIcon("{SkinColor}SendEventIcon.png")]
public class SendEventToParent : Action
{
    public SharedString eventName;

    public override TaskStatus OnUpdate()
    {

        BehaviorTree[] tree = transform.parent.GetComponents<BehaviorTree>();
        if (tree == null)
        {
            return TaskStatus.Failure;
        }
        for (int i = 0; i < tree.Length; ++i)
        {
            tree[i].SendEvent(eventName.Value);
        }

        return TaskStatus.Success;

    }
}
