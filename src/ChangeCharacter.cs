/*
 * Succeeds only when both the target and characterNameToLoad hold values, and fails if either is
 * null.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class ChangeCharacter : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject target;
    public SharedString characterNameToLoad;

    public override TaskStatus OnUpdate()
    {
        if (target.Value == null)
        {
            return TaskStatus.Failure;
        }

        // An empty name passes, because only null is rejected.
        if (characterNameToLoad.Value == null)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
