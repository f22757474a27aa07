/*
 * Behavior tree action that resolves a named object through MMTools, deriving its object type from
 * the same name, and fails when the shared result is unset or nothing was found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetFieldObject : BehaviorDesigner.Runtime.Tasks.Action
{

    public SharedString objectName;
    public SharedGameObject result;
    public override TaskStatus OnUpdate()
    {
        result.Value = MMTools.GetObject(MMTools.GetObjectType(objectName.Value), objectName.Value);

        if (result.IsNone || result.Value == null)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
