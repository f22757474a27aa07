/*
 * Looks up the iso positions of named objects and stores either the first name's position in
 * onlyOneResult or every name's position appended to result.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Welravia;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Get isoobject position by name and add it to the list.")]
    [TaskCategory("Welravia")]
    public class GetPositionByName : Action
    {
        public SharedStringList names;

        [Tooltip("Choose between 'Position' and 'Minigame'")]
        public Welravia.ObjectType posType;
        public SharedVector3List result;

        public SharedVector3 onlyOneResult;
        public bool isOnlyOnePosition = false;

        public GetPositionByName()
        {}

        public override void OnStart()
        {
            // Only warns; OnUpdate still runs and reads names.Value.
            if(names.IsNone)
            {
                Debug.LogWarning("variable 'names' is null.");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (isOnlyOnePosition)
            {
                // Single mode reads only names[0] and needs the list to hold at least one entry.
                onlyOneResult.Value = MMTools.GetIsoPosition(posType, names.Value[0]);
            }
            else
            {
                for (int i = 0; i < names.Value.Count; i++)
                {
                    Debug.LogFormat("{0}'s PosName : {1}", this.gameObject.name, names.Value[i]);
                    Vector3 resultPos = MMTools.GetIsoPosition(posType, names.Value[i]);
                    // Appends rather than replaces, so positions from earlier runs stay until
                    // OnReset clears the list.
                    result.Value.Add(resultPos);
                }
            }

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            result.Value.Clear();
            isOnlyOnePosition = false;
        }
    }
}
