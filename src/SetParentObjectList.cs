/*
 * Moves each object in a shared list under a given parent, failing if the parent or the list is
 * null; an empty list succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
public class SetParentObjectList :BehaviorDesigner.Runtime.Tasks.Action
{
    public BehaviorDesigner.Runtime.SharedGameObject parent;
    public BehaviorDesigner.Runtime.SharedGameObjectList objectList;

    public override TaskStatus OnUpdate()
    {
        if (parent.Value == null)
        {
            return TaskStatus.Failure;
        }

        if (objectList.Value == null)
        {
            return TaskStatus.Failure;
        }

        for (int i = 0; i < objectList.Value.Count; i++)
        {
            // Passing false keeps each object's local position, rotation and scale, so its world
            // placement changes to match the new parent.
            objectList.Value[i].transform.SetParent(parent.Value.transform, false);
        }

        return TaskStatus.Success;
    }
}
