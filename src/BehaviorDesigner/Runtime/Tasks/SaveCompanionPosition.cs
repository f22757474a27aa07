/*
 * Writes a named companion character's isometric position into a Dialogue System Lua variable each
 * time the action runs, then succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PixelCrushers.DialogueSystem;
using Welravia;

namespace BehaviorDesigner.Runtime.Tasks
{
	[TaskCategory("Welravia")]
	[TaskDescription("Set Companion's position.")]
	public class SaveCompanionPosition : Action
	{
		public SharedString companionName;

		public override void OnAwake()
		{
			// A missing name is only logged, and the task still runs the lookup with whatever
			// value it holds.
			if (companionName.IsNone || string.IsNullOrEmpty(companionName.Value))
			{
				Debug.LogError("There is no companion Name. plz check it");
			}
		}

		public override TaskStatus OnUpdate()
		{
			DialogueLua.SetVariable("LastSavedCompanionPosition", MMTools.GetIsoPosition(ObjectType.Character, companionName.Value));
			return TaskStatus.Success;
		}
	}
}
