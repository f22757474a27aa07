/*
 * Behavior tree action that picks a random point in a boundary rectangle, turns it into a
 * direction from the agent's iso position and scales it to a random length between minDistance and
 * maxDistance. The stored value is that offset vector, not an absolute position.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[RequireComponent(typeof(IsoTransform))]
[TaskCategory("Welravia")]
public class GetAvailablePositionNearby : Action
{

    public enum BasePosition
    {
        useSelf,
        useSpecificPosition,
        usePositionList,
        useBoundary,
    }

    public SharedVector3 result;
    public SharedRect boundary;

    public SharedFloat maxDistance;
    public SharedFloat minDistance;

    IsoTransform _iso;

    public override void OnAwake()
    {
        _iso = GetComponent<IsoTransform>();
    }

    public override TaskStatus OnUpdate()
    {

        Vector3 targetPos = Vector3.zero;
        targetPos.x = Random.Range(boundary.Value.xMin, boundary.Value.xMax);
        targetPos.z = Random.Range(boundary.Value.yMin, boundary.Value.yMax);
        targetPos -= _iso.Position;
        // Example: min 2 and max 10 give minValue 0.2, so distance falls in [0.2, 1] and the
        // offset length in [2, 10].
        float minValue = minDistance.Value / maxDistance.Value;
        var distance = Random.value * (1.0f - minValue) + minValue;
        result.Value = targetPos.normalized * (maxDistance.Value * distance);
        return TaskStatus.Success;
    }
}
