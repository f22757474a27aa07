/*
 * Copies the element count of a shared Vector3 list into a shared int and resets that int to 0
 * when the behavior completes.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Get count of shared list")]
    [TaskCategory("Welravia")]
    public class GetSharedVector3ListCount : Action
    {
        public SharedVector3List target;

        public SharedInt result;

        public override void OnStart()
        {
            if (target.IsNone)
            {
                Debug.LogError("target is null");
            }
        }

        public override TaskStatus OnUpdate()
        {
            result.Value = target.Value.Count;
            return TaskStatus.Success;
        }

        public override void OnBehaviorComplete()
        {
            // Zeroing the shared int means tasks reading it after completion see 0, not the last
            // count.
            result.Value = 0;
        }
    }
}
