using System.Collections;
using System.Collections.Generic;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
[RequireComponent(typeof (IsoTransform))]
public class MoveSequence : Action
{
    public SharedVector3List movePositions;
    public SharedInt repeat;
    public SharedBool isInfinite;
    public SharedBool backtrack;

    private IsoTransform isoObj;
    int internalCount;
    public override void OnAwake()
    {
        this.isoObj = this.gameObject.GetComponentInParent<IsoTransform>();
        internalCount = 0;
    }

    public override TaskStatus OnUpdate()
    {
        StartCoroutine(this.LoopSequence());
        return TaskStatus.Success;
    }

    public override void OnStart()
    {
        base.OnStart();
        StopAllCoroutines();
        internalCount = 0;
    }


    IEnumerator LoopSequence()
    {
        while (isInfinite.Value || internalCount < repeat.Value)
        {
            for (int i = 0; i < movePositions.Value.Count; i++)
                yield return StartCoroutine(this.MoveTo(isoObj, movePositions.Value[i], 3.0f));
            
            if (backtrack.Value)
            {
                for (int i = movePositions.Value.Count -1; i>= 0  ; i--)
                    yield return StartCoroutine(this.MoveTo(isoObj, movePositions.Value[i], 3.0f));
            }

            internalCount++;
        }
    }


    /// <summary>
    ///     Move the specified isotransform from its current position to the specified position at the given speed
    /// </summary>
    /// <param name="obj"></param> the object to move
    /// <param name="to"></param> the position to move the object
    /// <param name="speed"></param> how fast the object moves from its current position to the specified position
    public IEnumerator MoveTo(IsoTransform obj, Vector3 to, float speed)
    {
        Vector3 from = obj.Position;
        float distance = Vector3.Distance(from, to);
        float time = distance / speed;
       
        while (distance > float.Epsilon)
        {
            // Interpolate lerp value
            var step = Time.deltaTime / time;
            // Interpolate distance
            var distanceToGo = Vector3.Lerp(from, to, step) - from;
            // refresh position and distance
            if (distanceToGo.magnitude >= distance)
                obj.Position = to;
            else
                obj.Position += distanceToGo;
            distance -= distanceToGo.magnitude;
            // Wait for next frame
            yield return null;
        }
    }
}
