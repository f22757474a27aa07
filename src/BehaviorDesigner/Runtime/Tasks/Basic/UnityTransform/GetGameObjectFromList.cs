/*
 * Behavior tree action that copies the element at listIndex of a shared GameObject list into a
 * shared GameObject variable and succeeds, failing only when either shared variable reference
 * itself is null.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityTransform
{
	[TaskCategory("Welravia")]
	[TaskDescription("Get GameObject From list(variable)")]
    public class GetGameObjectFromList : Action
	{
		[Tooltip("GameObjectList. result should be derived from this.")]
        public SharedGameObjectList targetList;

        [Tooltip("index number for result gameobject ")]
        public SharedInt listIndex;

        [Tooltip("GameObject taht you want to store.")]
		public SharedGameObject storeResult;

        public override void OnAwake()
        {
        }
        public override TaskStatus OnUpdate()
		{
			if (targetList== null || storeResult == null)
			{
				return TaskStatus.Failure;
			}

			// listIndex must lie in 0..Count-1; the index is used directly on the list.
			storeResult.Value = targetList.Value[listIndex.Value];
			return TaskStatus.Success;
		}
	}
}
