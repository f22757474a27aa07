/*
 * Writes companionName into the Dialogue System variable LastCompanionName, the same variable
 * DismissCompanion empties.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia")]
    [TaskDescription("Set Companion Variable in Dialogue database.")]
    public class SetCompanion : Action
    {
        public SharedString companionName;
        
        public override void OnAwake()
        {
            // Only logs; OnUpdate still writes whatever value is present, including an empty one,
            // and still succeeds.
            if (companionName.IsNone || string.IsNullOrEmpty(companionName.Value))
            {
                Debug.LogError("Plz write the companion's name.");
            }
        }

        public override TaskStatus OnUpdate()
        {

            DialogueLua.SetVariable("LastCompanionName", companionName.Value);
            return TaskStatus.Success;
        }

    }
}
