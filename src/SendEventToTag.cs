/*
 * Sends a named event to every BehaviorTree on each object that Unity finds with the given tag,
 * and fails only when the tag or event variable is marked None.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskDescription("Send Event to gameobjects with tag.")]
[TaskIcon("{SkinColor}SendEventIcon.png")]
[TaskCategory("Welravia")]
public class SendEventToTag : Action
{
    public SharedString targetTag;
    public SharedString eventName;

    public override void OnStart()
    {

    }

    public override TaskStatus OnUpdate()
    {
        if (targetTag.IsNone || eventName.IsNone)
        {
            return TaskStatus.Failure;
        }

        // FindGameObjectsWithTag returns only active objects, so inactive ones get no event.
        GameObject[] gameObjs = GameObject.FindGameObjectsWithTag(targetTag.Value);

        foreach (GameObject item in gameObjs)
        {
            BehaviorTree[] tree = item.GetComponents<BehaviorTree>(); ;
            if (tree == null)
            {
                continue;
            }

            for (int j = 0; j < tree.Length; ++j)
            {
                tree[j].SendEvent(eventName.Value);
            }
        }

        return TaskStatus.Success;

    }

    public override void OnReset()
    {
        // Reset clears the tag variable and empties the event name.
        targetTag = null;
        eventName = string.Empty;
    }
}
