/*
 * Stores fellowName in the LastFellowName field of the quest named by the Dialogue System variable
 * CurQuestMainName.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Set fellow name in dialogue system variable.")]
    [TaskCategory("Welravia")]
    public class SetFellowName : Action
    {
        public SharedString fellowName;

        public SetFellowName()
        {}

        public override TaskStatus OnUpdate()
        {
            // Fails before touching the database when the name is unset or empty, and again below
            // when no current quest is named, so a Success means the field was written.
            if(fellowName.IsNone || string.IsNullOrEmpty(fellowName.Value))
            {
                return TaskStatus.Failure;
            }

            string curQuestName = DialogueLua.GetVariable("CurQuestMainName").AsString;
            if(string.IsNullOrEmpty(curQuestName))
            {
                return TaskStatus.Failure;
            }

            DialogueLua.SetQuestField(curQuestName, "LastFellowName", fellowName.Value);
            
            return TaskStatus.Success;
        }
    }
}
