/*
 * Declares a Welravia action with a target, an integer direction and a cached
 * Anima2dCharacterAutoAction field.
 */
using Anima2D;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]

public class SetBoneAnimationDirection : Action {

    public SharedGameObject target;
    public SharedInt direction;

    Anima2dCharacterAutoAction _characterAutoAction;
    
}
