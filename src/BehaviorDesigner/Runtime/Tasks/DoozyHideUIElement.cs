/*
 * Hides the Doozy UI element named elemntName in the given category and returns Success in the
 * same tick, without checking the outcome.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DoozyUI;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Hide Doozy UIElement")]
    [TaskCategory("Welravia")]
    public class DoozyHideUIElement : Action
    {
        public SharedString category;
        public SharedString elemntName;
        
        public DoozyHideUIElement()
        {}
        
        public override void OnAwake()
        {}
        
        public override TaskStatus OnUpdate()
        {
            UIManager.HideUiElement(elemntName.Value, category.Value);
            
            return TaskStatus.Success;
        }
    }
}
