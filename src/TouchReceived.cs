/*
 * Behavior tree condition that succeeds once per EasyTouch touch start on this task's GameObject,
 * counting only touches made while targetIsNearby is true. The handler is attached on awake and
 * detached on behavior completion, so touches set the flag even between runs.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using HedgehogTeam.EasyTouch;

using UniRx;
using uFrame.Kernel;

using UnityEngine;

[TaskCategory("Welravia")]
public class TouchReceived: Conditional
{
    public SharedBool targetIsNearby;

    bool _isTouched = false;

    public override void OnAwake()
    {
        _isTouched = false;

        EasyTouch.On_TouchStart += HandleOn_TouchStart;
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    void HandleOn_TouchStart(Gesture gesture)
    {
        if (targetIsNearby.Value && gesture.pickedObject == gameObject)
        {
            _isTouched = true;

            Debug.Log("Touch Received");
        }
    }
    public override TaskStatus OnUpdate()
    {
        if (_isTouched)
        {
            // Consuming the flag makes each touch yield a single Success.
            _isTouched = false;

            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
    public override void OnEnd()
    {
        _isTouched = false;
    }

    public override void OnBehaviorComplete()
    {
        _isTouched = false;

        EasyTouch.On_TouchStart -= HandleOn_TouchStart;
    }
}
