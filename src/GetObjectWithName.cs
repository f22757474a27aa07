/*
 * Behavior tree action that looks up an object by a chosen object type and name via MMTools and
 * always reports success, even when the lookup yields null.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Welravia;

[TaskCategory("Welravia")]
public class GetObjectWithName : Action
{
    public ObjectType objType;


    public SharedGameObject result;
    public SharedString name;

    public override TaskStatus OnUpdate()
    {
        result.Value = MMTools.GetObject(objType, name.Value);
        return TaskStatus.Success;
    }

    /// <summary>
    /// Clears both the output and the name used for lookup.
    /// </summary>
    public override void OnReset()
    {
        result.Value = null;
        name.Value = string.Empty;
    }
}
