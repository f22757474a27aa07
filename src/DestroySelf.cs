/*
 * Destroys the GameObject running this tree. Unity defers the destruction, so success is still
 * returned.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class DestroySelf : BehaviorDesigner.Runtime.Tasks.Action
{
    public override TaskStatus OnUpdate()
    {
        GameObject.Destroy(this.gameObject);

        return TaskStatus.Success;
    }
}
