/*
 * Finds a character or object by type and name and starts its own removal, optionally with a fade.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using uFrame.Kernel;
using Welravia;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia/Character")]
    public class DestroyCharacter : Action
    {
        public ObjectType objType;
        public SharedString objName;
        
        public bool fadeOut;

        public DestroyCharacter()
        {}
        
        public override void OnAwake()
        {
            if (objName.IsNone)
            {
                Debug.LogError("objName is null.");
            }
        }

        public override TaskStatus OnUpdate()
        {
            GameObject obj = MMTools.GetObject(objType, objName.Value);
            // A missing object fails the task rather than succeeding, so the tree can branch on
            // it.
            if (obj == null)
            {
                Debug.LogWarningFormat("disappear failed. {0} could not be found. ", objName.Value);
                return TaskStatus.Failure;
            }
            else
            {
                BaseObjectView objView = obj.GetComponent<BaseObjectView>();
                // The coroutine is started and the task returns Success at once, without waiting
                // for DestroySelf to finish; the object needs a BaseObjectView component.
                StartCoroutine(objView.DestroySelf(fadeOut));
            }
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            objName.Value = string.Empty;
        }
    }
}
