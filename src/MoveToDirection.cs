/*
 * Moves the target's IsoTransform along a fixed offset at a constant speed, one step per update.
 * OnStart records the start and end iso positions and the travel time, which is distance divided
 * by characterSpeed. OnUpdate adds the frame delta to the elapsed time, places the object on the
 * line between the two positions and returns Running until the time is used up.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]

public class MoveToDirection : Action {

    public SharedGameObject target;
    public SharedVector3 direction;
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
        GetComponentsFromTarget();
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
            GetComponentsFromTarget();
        }

        if (_isoObj == null)
        {
            return;
        }

        _from = _isoObj.Position;
        _to = _from + direction.Value;

        // Example: direction (3,0,4) has length 5, so with characterSpeed 2 the move takes 2.5
        // seconds; a zero direction gives a duration of 0 and the task succeeds on its first
        // update.
        _duration = Vector3.Distance(_from, _to)/characterSpeed;
        _elapsedTime = 0;
    }

    void GetComponentsFromTarget()
    {
        if (_oldTarget != null)
        {
            _isoObj = _oldTarget.GetComponentInParent<IsoTransform>();
        }
    }


    public override TaskStatus OnUpdate()
    {

        if (direction.IsNone)
        {
            return TaskStatus.Failure;
        }

        if(_isoObj == null)
        {
            return TaskStatus.Failure;
        }

        while (_elapsedTime < _duration)
        {
            _elapsedTime += Time.deltaTime;
            _isoObj.Position += Vector3.Lerp(_from, _to, _elapsedTime / _duration) - _isoObj.Position;
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }
}
