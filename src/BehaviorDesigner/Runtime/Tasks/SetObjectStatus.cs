/*
 * Finds an object by type and name and sets the Status of the BaseObject behind its BaseObjectView
 * to an integer value.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Welravia;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia/Character")]
    public class SetObjectStatus : Action
    {
        public ObjectType objectType;
        public SharedString objectName;
        public SharedInt status;

        public SetObjectStatus()
        {}

        public override void OnAwake()
        {
            Debug.Log("[SetObjectStatus]");
            Debug.LogFormat("objType : {0}, objName : {1}, status : {2}", objectType.ToString(), objectName, status);

            if (objectName.IsNone)
            {
                Debug.LogError("objName is null.");
            }
        }

        public override TaskStatus OnUpdate()
        {
            GameObject obj = MMTools.GetObject(MMTools.ConvertStringToEnum<ObjectType>(objectType.ToString()), objectName.Value);
            // A missing object only logs a warning and the task still succeeds, unlike
            // DestroyCharacter, which fails in that case.
            if (obj == null)
            {
                Debug.LogWarning("Could not find obj : " + objectName.Value);
            }
            else
            {
                BaseObjectView objView = obj.GetComponent<BaseObjectView>();
                objView.BaseObject.Status = status.Value;
            }

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Empties the name and restores status to 1, so the task must be given a name again
            // before it can find an object.
            objectName.Value = string.Empty;
            status.Value = 1;
        }
    }
}
