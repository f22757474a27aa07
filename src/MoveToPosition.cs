/*
 * Moves the target's IsoTransform from where it stands to an absolute iso destination over a time
 * set by characterSpeed, returning Running until that time has passed and Success after. Each
 * update sets the position by interpolating between the recorded start and end by the elapsed
 * fraction of the duration.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("Teleports to position")]
[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class MoveToPosition : Action {

	public SharedGameObject target;
    public SharedVector3 destination;
    public float characterSpeed;

    private GameObject _oldTarget;
    private IsoTransform _isoObj;
    private Vector3 _from;
    private Vector3 _to;
    private float _duration;
    private float _elapsedTime;

    

    public override void OnAwake()
    {
        base.OnAwake();
        _oldTarget = target.Value;
        RefreshComponent();
    }

    public override void OnStart()
    {
        if (_oldTarget != target.Value)
        {
            _oldTarget = target.Value;   
            RefreshComponent();
        }

        if (_isoObj == null)
        {
            return;
        }

        _from = _isoObj.Position;
        _to = destination.Value;

        _duration = Vector3.Distance(_from, _to) /characterSpeed;
        _elapsedTime = 0;
    }

    public override TaskStatus OnUpdate()
    {

        if (destination.IsNone)
        {
            return TaskStatus.Failure;
        }

        if(_isoObj == null)
        {
            return TaskStatus.Failure;
        }

        if (_elapsedTime < _duration)
        {
            _elapsedTime += Time.deltaTime;
            // Lerp clamps the fraction to 1, so a frame that overshoots the duration still lands
            // exactly on the destination.
            _isoObj.Position = Vector3.Lerp(_from, _to, _elapsedTime/_duration);
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }

    void RefreshComponent()
    {
        if (_oldTarget == null)
        {
            // A null target falls back to the task's own object; target.Value stays null, so each
            // later OnStart sees a mismatch and repeats this lookup.
            _oldTarget = gameObject;
        }

        _isoObj = _oldTarget.GetComponentInParent<IsoTransform>();
    }

}
