/*
 * Hands a PolyNav agent a destination and reports success at once, without waiting for arrival.
 * The target defaults to the task's own object. The agent and IsoTransform are looked up from it
 * or its parents and cached until the target changes. The destination is either an absolute iso
 * position or, in direction mode, an offset from the target's current iso position. It is
 * converted to Unity space before use.
 */
using Assets.UltimateIsometricToolkit.Scripts.Utils;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using PolyNav;

[TaskDescription("Use this, compatiable with poly nav agent.")]
[RequireComponent(typeof(IsoTransform))]
[TaskCategory("Welravia")]
public class MoveFindingPath : Action {

	public SharedGameObject target;
	public SharedVector3 destination;
	public enum moveBy{UsePosition, UseDirection};
    public moveBy moveMethod = moveBy.UsePosition;

    private GameObject _oldTarget;
    private PolyNavAgent _agent;
    private IsoTransform _targetIso;

    public override void OnAwake()
    {
        base.OnAwake();
        if(target.Value == null)
        {
            target.Value = gameObject;
        }
        // Remembered so OnStart can tell when the shared target has been changed and the cached
        // components must be refreshed.
        _oldTarget = target.Value;
        RefreshTargetComponent();
    }


    public override void OnStart()
    {
        if(target.Value == null)
        {
            target.Value = gameObject;
        }
        if(_oldTarget != target.Value)
        {
            _oldTarget = target.Value;
            RefreshTargetComponent();
        }
    }

    public override TaskStatus OnUpdate()
    {
        if(_agent == null)
        {
            return  TaskStatus.Failure;
        }

        Vector3 goal = destination.Value;
        if(moveMethod == moveBy.UseDirection )
        {
            goal += _targetIso.Position;
        }

        goal = goal.IsoToUnitySpace();
        _agent.SetDestination(goal);

        return TaskStatus.Success;
    }




    void RefreshTargetComponent(){
        if (_oldTarget != null)
        {
            _agent = _oldTarget.GetComponentInParent<PolyNavAgent>();
            _targetIso = _oldTarget.GetComponentInParent<IsoTransform>();
        }
    }
}
