/*
 * Behavior Designer action that places a RectTransform at a local position, taking x from a fixed
 * cursor value, y from the target position and setting z to 0. OnStart finds the RectTransform of
 * the chosen object, the task's own when none is set, and looks it up again only when that object
 * changes.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityTransform
{
	[TaskCategory("Welravia")]
	[TaskDescription("Set RectTransform to target position. Set to localposition.")]
	public class SetRectTransformLocalPosition : Action
	{
        [Tooltip("The GameObject that the task operates on. If null the task GameObject is used.")]
        public SharedGameObject targetGameObject;
        [RequiredField]
        [Tooltip("The local position of the RectTransform")]
        public SharedVector3 targetPosition;
        [Tooltip(" x localPosition for Cursor. It'll be fixed localPosition.")]
        public SharedFloat cursorPositionX;

        private RectTransform targetRectTransform;
        private GameObject prevGameObject;

        public override void OnStart()
        {
            var currentGameObject = GetDefaultGameObject(targetGameObject.Value);
            // The GetComponent lookup is repeated only when the resolved object differs from the
            // one cached last time.
            if (currentGameObject != prevGameObject)
            {
                targetRectTransform = currentGameObject.GetComponent<RectTransform>();
                prevGameObject = currentGameObject;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Fails when the object has no RectTransform, so the tree can branch on it.
            if (targetRectTransform == null)
            {
                Debug.LogWarning("RectTransform is null");
                return TaskStatus.Failure;
            }
            
            // The target position's x and z are ignored; only its y is used.
            targetRectTransform.localPosition = new Vector3(cursorPositionX.Value, targetPosition.Value.y, 0);
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            targetGameObject = null; targetPosition = Vector3.zero;
        }
    }
}
