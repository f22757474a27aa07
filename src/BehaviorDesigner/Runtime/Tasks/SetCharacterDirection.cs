/*
 * Behavior tree action that turns a target character to face one of eight directions. It finds the
 * Anima2dCharacterAutoAction on the target's children or parents, maps the index to an offset
 * vector, and passes the world point at that offset from the target as the point to face.
 */
using UnityEngine;
using BD = BehaviorDesigner.Runtime;
using BDT = BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("Welravia/Character")]
	[TaskDescription("Sets direction of target")]
	public class SetCharacterDirection : BDT.Action
	{
		public BD.SharedGameObject target;
		public BD.SharedInt directionIndex;

		public override void OnAwake()
		{
			// This check only logs; an out-of-range index still runs, and the offset stays at
			// zero.
			if (directionIndex.Value < 0 || directionIndex.Value > 7)
			{
				Debug.LogError("wrong direction input : " + directionIndex);
				Debug.Log("CharacterDirection End");
			}
		}

		public override TaskStatus OnUpdate()
		{
			if (target.IsNone)
			{
				Debug.LogError("character not exist : " + target.Name);
				Debug.Log("CharacterDirection End");
				return TaskStatus.Failure;
			}

			var targetAnim = target.Value.GetComponentInChildren<Anima2dCharacterAutoAction>();
			if (targetAnim == null)
			{
				targetAnim = target.Value.GetComponentInParent<Anima2dCharacterAutoAction>();
				if (targetAnim == null)
				{
					Debug.LogError("no CharacterAutoAction component : " + target.Value.name);
					Debug.Log("CharacterDirection End");
					return TaskStatus.Failure;
				}
			}

			var direction = Vector2.zero;
			// Indices step clockwise by 45 degrees, starting with 0 for down. Diagonals are not
			// normalized, so index 1 on a character at (3, 2, 0) gives (2, 1, 0).
			switch (directionIndex.Value)
			{
				case 0:
					{
						direction = Vector2.down;
					}
					break;

				case 1:
					{
						direction = Vector2.down + Vector2.left;
					}
					break;

				case 2:
					{
						direction = Vector2.left;
					}
					break;

				case 3:
					{
						direction = Vector2.left + Vector2.up;
					}
					break;

				case 4:
					{
						direction = Vector2.up;
					}
					break;

				case 5:
					{
						direction = Vector2.up + Vector2.right;
					}
					break;

				case 6:
					{
						direction = Vector2.right;
					}
					break;

				case 7:
					{
						direction = Vector2.right + Vector2.down;
					}
					break;
			}
			targetAnim.SetDirection(target.Value.transform.position + (Vector3)direction);

			return TaskStatus.Success;
		}
	}
}
