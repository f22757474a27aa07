/*
 * Sets only the isometric z of a target object and keeps its x and y. The target defaults to the
 * task's object and is looked up again only when it changes, as in SetIsoPosition but without the
 * parent fallback.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class SetIsoZ : Action
{
    public SharedGameObject target;
    public float zPos;

    private GameObject _oldTarget;
    private IsoTransform _targetIso;

    public override void OnAwake()
    {
        _oldTarget = target.Value;
        GetComponentFromTarget();
    }

    public override void OnStart()
    {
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
        if (_targetIso == null)
        {
            return TaskStatus.Failure;
        }

        // For example, iso position (2,1,5) with zPos 0 becomes (2,1,0).
        _targetIso.Position = new Vector3(_targetIso.Position.x, _targetIso.Position.y, zPos);
        return TaskStatus.Success;
    }

    /// <summary>
    /// Looks only on the target itself for an IsoTransform, so a target with none leaves this null
    /// and the task fails.
    /// </summary>
    private void GetComponentFromTarget()
    {
        if (_oldTarget != null)
        {
            _targetIso = _oldTarget.GetComponent<IsoTransform>();
        }
    }
}
