/*
 * Behavior tree action that produces a random target position from one of several bases chosen by
 * basePosition. The bases are the agent's own iso position, a fixed vector, a random list entry
 * that differs from the agent's position, a random point on the edge of a rectangle, or a random
 * point inside it. A random jitter of up to variance is then added to X and Z. The rect's x range
 * maps to X and its y range to Z, and the rectangle modes leave Y at 0.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[RequireComponent(typeof(IsoTransform))]
[TaskCategory("Welravia")]
[TaskDescription("Use Boundary - X : xMin, Y : yMin, X + W : xMax, Y + H : yMax")]
public class GetRandomPosition : Action
{

    public enum BasePosition
    {
        useSelf,
        useSpecificPosition,
        usePositionList,
        useBoundaryLine,
        useBoundary,
    }

    public SharedVector3 result;
    public float variance;

    public BasePosition basePosition;
    public SharedVector3 specificPosition;
    public SharedVector3List positionList;
    public SharedRect boundary;

    IsoTransform _iso;

    public override void OnAwake()
    {
        _iso = GetComponent<IsoTransform>();
    }

    public override TaskStatus OnUpdate()
    {

        if (_iso == null)
        {
            return TaskStatus.Failure;
        }


        Vector3 targetPos = Vector3.zero;
        switch (basePosition)
        {
            case BasePosition.useSelf:
                targetPos = _iso.Position;
                break;

            case BasePosition.useSpecificPosition:
                targetPos = specificPosition.Value;
                break;

            case BasePosition.usePositionList:
                if (positionList.Value.Count == 0)
                {
                    return TaskStatus.Failure;
                }
                // Without this guard the do/while below could never exit when every entry sits at
                // the agent's position.
                if (!positionList.Value.Exists(p => Vector3.Distance(p, _iso.Position) >= float.Epsilon))
                {
                    return TaskStatus.Failure;
                }
                do
                {
                    // Random.Range with int arguments excludes the upper bound, so index stays in
                    // 0..Count-1; entries at the agent's position are drawn again.
                    var index = Mathf.RoundToInt(Random.Range(0,positionList.Value.Count));
                    targetPos = positionList.Value[index];
                } while(Vector3.Distance(targetPos, _iso.Position) < float.Epsilon);
                
                Debug.Log(targetPos);
                break;


            case BasePosition.useBoundaryLine:
                // The first coin flip chooses a fixed-X edge or a fixed-Z edge, the second chooses
                // which side, and the other coordinate is spread along that edge.
                var value = Random.value;
                if (value > 0.5f)
                {
                    value = Random.value;
                    if (value > 0.5f)
                    {
                        targetPos.x = boundary.Value.xMin;
                    }
                    else
                    {
                        targetPos.x = boundary.Value.xMax;
                    }
                    targetPos.z = Random.Range(boundary.Value.yMin, boundary.Value.yMax);
                }
                else
                {
                    value = Random.value;
                    if (value > 0.5f)
                    {
                        targetPos.z = boundary.Value.yMin;
                    }
                    else
                    {
                        targetPos.z = boundary.Value.yMax;
                    }
                    targetPos.x = Random.Range(boundary.Value.xMin, boundary.Value.xMax);
                }
                break;

            case BasePosition.useBoundary:
                targetPos.x = Random.Range(boundary.Value.xMin, boundary.Value.xMax);
                targetPos.z = Random.Range(boundary.Value.yMin, boundary.Value.yMax);
                break;
            default:
                break;
        }

        // Jitter is never negative, so the point only shifts toward +X and +Z; e.g. variance 2
        // moves each axis by between 0 and 2.
        targetPos.x += Random.value * variance;
        targetPos.z += Random.value * variance;

        result.Value = targetPos;

        return TaskStatus.Success;
    }
}
