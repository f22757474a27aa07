/*
 * Shows the Doozy UI element named elemntName in the given category and returns Success in the
 * same tick, without checking the outcome.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DoozyUI;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Show Doozy UIElement")]
    [TaskCategory("Welravia")]
    public class DoozyShowUIElement : Action
    {
        public SharedString category;
        public SharedString elemntName;

        public DoozyShowUIElement()
        {}

        public override void OnAwake()
        {}

        public override TaskStatus OnUpdate()
        {
            UIManager.ShowUiElement(elemntName.Value, category.Value);

            return TaskStatus.Success;
        }
    }
}
