/*
 * Behavior tree action that finds objects by tag and stores one in a shared variable: a sole match
 * is taken whatever its name, while several matches are narrowed by name.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class GetObjectWithTag : Action
{

    public SharedGameObject result;
    public SharedString tag;
    public SharedString name;

    public override TaskStatus OnUpdate()
    {
        var targetObjects = GameObject.FindGameObjectsWithTag(tag.Value);
        if (targetObjects.Length > 1)
        {
            result.Value = null;
            // The loop does not stop at a hit, so with repeated names the last match in the array
            // wins; no match leaves result null and fails below.
            for (int i = 0; i < targetObjects.Length; i++)
            {
                if (targetObjects[i].name == name.Value)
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
            return TaskStatus.Failure;
        }

        if (result.IsNone || result.Value == null)
        {
            return TaskStatus.Failure;
        }

        return TaskStatus.Success;
    }
}
