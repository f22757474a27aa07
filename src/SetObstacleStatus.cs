/*
 * Turns the PolyNav obstacle on the task's object on or off, looking the component up on every
 * update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PolyNav;
using UnityEngine;

[TaskCategory("Welravia")]
[RequireComponent(typeof(PolyNavObstacle))]
public class SetObstacleStatus : Action
{
    public SharedBool enable;

    public override TaskStatus OnUpdate()
    {
        PolyNavObstacle obstacle = GetComponent<PolyNavObstacle>();
        if (obstacle == null)
        {
            return TaskStatus.Failure;
        }

        obstacle.enabled = enable.Value;
        return TaskStatus.Success;
    }
}
