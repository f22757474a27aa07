/*
 * Sends a named event to every BehaviorTree on each object in a shared list, skipping the task's
 * own object unless includeSelf is set, and then succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


[TaskCategory("Welravia")]
[TaskDescription("Send Event to targets in GameobjectList")]
[TaskIcon("{SkinColor}SendEventIcon.png")]
public class SendEventToMany : Action
{
    public SharedGameObjectList targets;
    public SharedString eventName;
    public bool includeSelf;

    public override TaskStatus OnUpdate()
    {
        Debug.Log(targets.Value.Count);
        Debug.Log(eventName.Value);
        for (int i = 0; i < targets.Value.Count; ++i)
        {
            // Example: targets [self, A, B], where A has two trees and B one, with includeSelf
            // off, give three SendEvent calls.
            if (targets.Value[i] == gameObject && !includeSelf)
            {
                continue;
            }
            BehaviorTree[] tree = targets.Value[i].GetComponents<BehaviorTree>();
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
}
