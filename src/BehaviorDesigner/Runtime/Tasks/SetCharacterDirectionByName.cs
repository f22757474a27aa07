/*
 * Behavior tree action that looks up a character by name through the game manager and turns it to
 * face one of eight directions. It fails when the name is unset, when no such character exists, or
 * when no Anima2dCharacterAutoAction is on the character's children or parents.
 */
using UnityEngine;
using BD = BehaviorDesigner.Runtime;
using BDT = BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("Welravia/Character")]
	[TaskDescription("finds target by name and sets direction of target")]
	public class SetCharacterDirectionByName : BDT.Action
	{
		public BD.SharedString targetName;
		public BD.SharedInt directionIndex;

		public override void OnAwake()
		{
			// The range check only logs, so a bad index reaches OnUpdate and matches no case
			// below.
			if (directionIndex.Value < 0 || directionIndex.Value > 7)
			{
				Debug.LogError("wrong direction input : " + directionIndex);
				Debug.Log("CharacterDirection End");
			}
		}

		public override TaskStatus OnUpdate()
		{
			if (targetName.IsNone)
			{
				Debug.LogError("character not exist : " + targetName.Value);
				Debug.Log("CharacterDirection End");
				return TaskStatus.Failure;
			}

			var targetGo = MMTools.GetObject(Welravia.ObjectType.Character, targetName.Value);
			if (targetGo == null)
			{
				Debug.LogError("character not exist : " + targetName.Value);
				Debug.Log("CharacterDirection End");
				return TaskStatus.Failure;
			}


			var targetAnim = targetGo.GetComponentInChildren<Anima2dCharacterAutoAction>();
			if (targetAnim == null)
			{
				targetAnim = targetGo.GetComponentInParent<Anima2dCharacterAutoAction>();
				if (targetAnim == null)
				{
					Debug.LogError("no CharacterAutoAction component : " + targetGo.name);
					Debug.Log("CharacterDirection End");
					return TaskStatus.Failure;
				}
			}

			var direction = Vector2.zero;
			// 0 faces down and each step turns 45 degrees clockwise: 2 is left, 4 is up, 6 is
			// right, and the odd indices are the diagonals between them.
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
			// The facing point is the character's position plus the unnormalized offset. Index 7
			// at (0, 0, 0) gives (1, -1, 0), and an unmatched index gives the position itself.
			targetAnim.SetDirection(targetGo.transform.position + (Vector3)direction);

			return TaskStatus.Success;
		}
	}
}
