/*
 * Behavior tree action that replaces a shared list with a new list of the active objects carrying
 * a tag. An empty match still succeeds; it fails only when the variable is marked None.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetObjectsWithTag : Action
{
    public SharedGameObjectList result;
    public SharedString tag;
    public override TaskStatus OnUpdate()
    {
        var objects = GameObject.FindGameObjectsWithTag(tag.Value);
        result.Value = new List<GameObject>(objects);

        if(result.IsNone)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
