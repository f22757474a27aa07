/*
 * Creates a named character at a named position object by starting a coroutine on a shared helper.
 * The task returns success at once and does not wait for the coroutine to finish.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Welravia;
using BehaviorDesigner.Runtime;


namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("Welravia/Character")]
	public class CreateCharacter : Action
	{
		public SharedString objName;
		public SharedString posName;

		public bool isFadeIn = false;
		public SharedInt directionIndex;

		public override void OnAwake()
		{
			if (objName.IsNone || posName.IsNone)
			{
				UnityEngine.Debug.LogError("objName and posName is null.");
			}
			// An unset or zero direction becomes 1 before the first update.
			if (directionIndex.IsNone == true || directionIndex.Value == 0)
			{
				directionIndex.Value = 1;
			}
		}

		public override TaskStatus OnUpdate()
		{
			StartCoroutine(AutoSingletonManager<MMHelper>.Instance.CreateObject(
				Welravia.ObjectType.Character, objName.Value, Welravia.ObjectType.Position, posName.Value, isFadeIn, directionIndex.Value));

			return TaskStatus.Success;
		}

		/// <summary>
		/// The names are emptied rather than left unset, and the direction is kept.
		/// </summary>
		public override void OnReset()
		{
			objName.Value = string.Empty;
			posName.Value = string.Empty;
		}
	}

}
