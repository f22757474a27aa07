/*
 * Clears the Dialogue System variable LastCompanionName to an empty string and succeeds at once,
 * undoing SetCompanion.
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
    public class DismissCompanion : Action
    {
        public DismissCompanion()
        {
        }
        
        public override TaskStatus OnUpdate()
        {
            
            DialogueLua.SetVariable("LastCompanionName", string.Empty);
            return TaskStatus.Success;
        }
        
    }
}
