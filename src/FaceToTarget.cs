/*
 * Behavior tree action that turns the character found on the target object toward the position of
 * a second object. The Anima2dCharacterAutoAction component is cached and looked up again only
 * when the target variable's value changes between updates. OnAwake runs the lookup while the
 * cached target is still null, so the real lookup happens on the first update with a non-null
 * target. The task fails when no such component is found or the destination variable is unset.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[TaskCategory("Welravia")]
public class FaceToTarget : Action
{
    public SharedGameObject target;
    public SharedGameObject targetsDestinationObject;

    private GameObject _oldTarget;
    private Anima2dCharacterAutoAction _charAction;

    public override void OnAwake()
    {
        base.OnAwake();
        GetComponentsFromTarget();
    }

    public override TaskStatus OnUpdate()
    {
        if (_oldTarget != target.Value)
        {
            _oldTarget = target.Value;
            GetComponentsFromTarget();
        }

        if (_charAction == null)
        {
            return TaskStatus.Failure;
        }

        if(targetsDestinationObject.IsNone)
        {
            return TaskStatus.Failure;
        }

        _charAction.SetDirection(targetsDestinationObject.Value.transform.position);

        return TaskStatus.Success;
    }

    /// <summary>
    /// Searches the cached target itself first, then its children; with no target the cache stays
    /// null, so OnUpdate fails.
    /// </summary>
    void GetComponentsFromTarget()
    {
        _charAction = null;
        if (_oldTarget != null)
        {
            _charAction = _oldTarget.GetComponent<Anima2dCharacterAutoAction>();
            if (_charAction == null)
            {
                _charAction = target.Value.GetComponentInChildren<Anima2dCharacterAutoAction>();
            }
        }
    }
}
