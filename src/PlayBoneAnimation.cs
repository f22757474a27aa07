/*
 * Starts a named animation on an Anima2dCharacterAutoAction found on the target or its children
 * and succeeds immediately. The component is cached per target and looked up again in OnUpdate if
 * it is missing.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class PlayBoneAnimation : Action {

    public SharedGameObject target;
    public SharedString animName;

    Anima2dCharacterAutoAction _anim;
    GameObject _oldTarget;

    public override void OnAwake()
    {
        _oldTarget = target.Value;
        GetComponentsFromTarget();
    }

    public override void OnStart()
    {
        if (_oldTarget != target.Value)
        {
            _oldTarget = target.Value;
            GetComponentsFromTarget();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_anim == null)
        {
            GetComponentsFromTarget();
            if (_anim == null)
            {
                return TaskStatus.Failure;
            }
        }

        _anim.PlayAnimation(animName.Value, 1.5f, null);

        return TaskStatus.Success;
    }


    void GetComponentsFromTarget()
    {
        // Cleared first so a target without the component keeps no reference to the previous
        // target's one; the object itself is checked before its children.
        _anim = null;
        if (_oldTarget != null)
        {
            _anim = _oldTarget.GetComponent<Anima2dCharacterAutoAction>();
            if (_anim == null)
            {
                _anim = _oldTarget.GetComponentInChildren<Anima2dCharacterAutoAction>();
            }
        }
    }
}
