/*
 * Declares a minigame action that carries a password key, a hint background type and a hint flag
 * as shared inputs, and overrides none of the task callbacks, so it reads none of them itself.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.DialugeSystem
{
    [TaskDescription("publish command that shows password hint popup or lock popup")]
    [TaskCategory("Welravia/Minigame")]
    public class ShowFindPasswordPopup : Action
    {
        [Tooltip("gdeKey = UttersonsMansion_Bible in Local_Password_UttersonsMansion_Bible")]
        public SharedString gdeKey;

        [Tooltip("hintType = what kind of background this hint has? pick one in Book, Memo and WoodBoard.")]
        public SharedString hintType;

        [Tooltip("If it is hint item, then it shows hint popup. Otherwise it shows lock popup.")]
        public SharedBool isHintItem;

    }
}
