/*
 * Dialogue sequencer command ActivateBehaviorTree: it finds an object by type name (first
 * parameter) and object name (second parameter) and enables every BehaviorTree on it.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	public class SequencerCommandActivateBehaviorTree : MMSequencerCommand
	{
		public SequencerCommandActivateBehaviorTree() : base()
		{
		}

		public void Start()
		{
			Debug.Log("ActivateBehaviorTree");
			var targetType = MMTools.ConvertStringToEnum<Welravia.ObjectType>(GetParameter(0));
			var targetName = GetParameter(1);
			Debug.LogFormat("type : {0}, name : {1}", targetType.ToString(), targetName);

			var targetGo = MMTools.GetObject(targetType, targetName);
			if(targetGo != null)
			{
				var behaveTrees = targetGo.GetComponents<BehaviorDesigner.Runtime.BehaviorTree>();
				foreach (var tree in behaveTrees)
				{
					tree.enabled = true;
				}
			}
			else
			{
				Debug.Log("Cant find target");
			}


			Debug.Log("ActivateBehaviorTree End");
			// It stops at once whether or not the object was found, so the dialogue never waits on
			// the trees.
			Stop();
		}
	}
}
