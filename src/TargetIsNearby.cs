/*
 * Behavior tree condition that succeeds when this task's IsoTransform is within searchRadious of
 * the target's, and writes the outcome to result. Both components are found on awake, and the
 * target's is refreshed on start only when the shared target changed. If either is missing, each
 * update fails without touching result.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Assets.UltimateIsometricToolkit.Scripts.Core;

using UnityEngine;

[TaskCategory("Welravia")]
public class TargetIsNearby: Conditional
{
    public SharedGameObject target;

    public SharedBool result;

    public float searchRadious;

    private GameObject _oldTarget;

    private IsoTransform _targetIso;
    private IsoTransform _thisIso;

    public override void OnAwake()
    {
        base.OnAwake();

        _oldTarget = target.Value;

        GetIsoFromTarget();

        // This Iso 를 찾아준다.
        _thisIso = base.GetComponent<IsoTransform>();
        if (_thisIso == null)
        {
            _thisIso = transform.GetComponentInParent<IsoTransform>();
        }
    }

    public override void OnStart()
    {
        base.OnStart();

        if (this._oldTarget != target.Value)
        {
            this._oldTarget = target.Value;

            GetIsoFromTarget();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_targetIso == null || _thisIso == null)
        {
            return TaskStatus.Failure;
        }

        // Full 3D distance, strictly below the radius: (0,0,0) to (3,4,0) is 5, so a radius of 5
        // fails and 5.1 succeeds.
        if (Vector3.Distance(_thisIso.Position, _targetIso.Position) < searchRadious)
        {
            result.Value = true;
            return TaskStatus.Success;
        }
        else
        {
            result.Value = false;
            return TaskStatus.Failure;
        }
    }

    private void GetIsoFromTarget()
    {
        // The search checks the target itself, then its parents, then its children. The field is
        // cleared first, so a target without the component leaves null.
        _targetIso = null;
        if (_oldTarget != null)
        {
            _targetIso = _oldTarget.GetComponent<IsoTransform>();
            if (_targetIso == null)
            {
                _targetIso = _oldTarget.GetComponentInParent<IsoTransform>();
            }

            if (_targetIso == null)
            {
                _targetIso = _oldTarget.GetComponentInChildren<IsoTransform>();
            }
        }
    }
}
