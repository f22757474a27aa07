/*
 * Stops path following on a target object, which is the task's own object when none is set. It
 * prefers the character view's StopMove and uses the PolyNav agent's Stop only when there is no
 * view. Components are looked up again only when the target changes.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Welravia;
using PolyNav;
using UnityEngine;

[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class StopFindingPath : Action
{
    public SharedGameObject target;

    private GameObject _oldTarget;
    private PolyNavAgent _agent;
    private BaseCharacterView _charView;

    public override void OnAwake()
    {
        base.OnAwake();

        _oldTarget = target.Value;
        RefreshComponent();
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
            RefreshComponent();
        }
    }

    /// <summary>
    /// Reports success even when the target has neither component, so nothing is stopped.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        if(_charView != null)
        {
            _charView.StopMove();
        } else if(_agent != null)
        {
            _agent.Stop();
        }
        return TaskStatus.Success;
    }

    /// <summary>
    /// Reads both components from the target; with no target the previous values stay.
    /// </summary>
    private void RefreshComponent()
    {
        if(_oldTarget != null)
        {
            _charView = _oldTarget.GetComponent<BaseCharacterView>();
            _agent = _oldTarget.GetComponent<PolyNavAgent>();
        }
    }
}
