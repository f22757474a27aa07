/*
 * Behavior Designer action that sets the isometric position of a target object. The target
 * defaults to the task's own object and its IsoTransform is looked up again only when the target
 * changes. The task fails when no position is given or no IsoTransform is found.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class SetIsoPosition : Action
{
    public SharedGameObject target;
    public SharedVector3 isoPos;

    private GameObject _oldTarget;
    private IsoTransform _targetIso;

    public override void OnAwake()
    {
        _oldTarget = target.Value;
        GetComponentFromTarget();
    }

    public override void OnStart()
    {
        // An empty target is replaced by the task's own object, and this choice is written back
        // into the shared variable.
        if (target.Value == null)
        {
            target.Value = gameObject;
        }

        if (_oldTarget != target.Value)
        {
            _oldTarget = target.Value;
            GetComponentFromTarget();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (isoPos.IsNone)
        {
            return TaskStatus.Failure;
        }

        if (_targetIso == null)
        {
            return TaskStatus.Failure;
        }

        _targetIso.Position = isoPos.Value;
        return TaskStatus.Success;
    }

    /// <summary>
    /// Uses the target's own IsoTransform or, when it has none, the nearest one on a parent; with
    /// no target the cached value is left as it was.
    /// </summary>
    private void GetComponentFromTarget()
    {
        if (_oldTarget != null)
        {
            _targetIso = _oldTarget.GetComponent<IsoTransform>();
            if(_targetIso == null)
            {
                _targetIso = _oldTarget.GetComponentInParent<IsoTransform>();
            }
        }
    }
}
