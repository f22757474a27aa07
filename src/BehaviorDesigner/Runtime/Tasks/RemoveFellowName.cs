/*
 * Clears the LastFellowName field of the quest named by the Dialogue System variable
 * CurQuestMainName, undoing what SetFellowName writes.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia")]
    [TaskDescription("Set fellow name in dialogue system variable with gameobject name.")]
    public class RemoveFellowName : Action
    {
        public RemoveFellowName()
        {}


        public override TaskStatus OnUpdate()
        {
            string curQuestName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            // With no current quest name there is no quest to edit, so the task fails and changes
            // nothing.
            if(string.IsNullOrEmpty(curQuestName))
            {
                return TaskStatus.Failure;
            }

            DialogueLua.SetQuestField(curQuestName, "LastFellowName", string.Empty);

            return TaskStatus.Success;
        }
    }
}
