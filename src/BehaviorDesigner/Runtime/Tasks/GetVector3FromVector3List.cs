/*
 * Copies the Vector3 at a given index of a shared list into a shared Vector3, failing when either
 * shared variable is unset.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Get string from List<string> and set sharedstring with that")]
    [TaskCategory("Welravia")]
    public class GetVector3FromVector3List : Action
    {
        public SharedVector3List seed;
        public SharedInt index;
        public SharedVector3 result;

        public GetVector3FromVector3List()
        {}

        public override TaskStatus OnUpdate()
        {
            if(seed.IsNone || result.IsNone)
            {
                return TaskStatus.Failure;
            }

            // index is not range-checked here, so it must lie between 0 and Count - 1.
            result.Value = seed.Value[index.Value];
            
            return TaskStatus.Success;
        }
    }
}
