/*
 * Behavior tree action that finds the object tagged "Player", storing it in a shared variable.
 * Several tagged objects are narrowed to the one named "Player".
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetPlayerObject : Action
{

    public SharedGameObject result;

    public override TaskStatus OnUpdate()
    {
        var targetObjects = GameObject.FindGameObjectsWithTag("Player");
        if (targetObjects.Length > 1)
        {
            result.Value = null;
            // No break, so the last object named "Player" wins; none matching leaves null and the
            // task fails.
            for (int i = 0; i < targetObjects.Length; i++)
            {
                if (targetObjects[i].name == "Player")
                {
                    result.Value = targetObjects[i];
                }
            }
        }
        else if (targetObjects.Length == 1)
        {
            result.Value = targetObjects[0];
        }
        else
        {
            result.Value = null;
        }

        if (result.IsNone || result.Value == null)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
