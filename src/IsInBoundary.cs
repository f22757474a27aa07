/*
 * Conditional that succeeds while the object's isometric position lies inside a rectangle, using
 * iso x and z as the rectangle's two axes and ignoring height.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Assets.UltimateIsometricToolkit.Scripts.Core;
using UnityEngine;

[TaskCategory("Welravia")]
[RequiredComponent(typeof(IsoTransform))]
public class IsInBoundary : Conditional
{
    public SharedRect boundary;

    private IsoTransform _thisIso = null;

    public override void OnAwake()
    {
        _thisIso = GetComponent<IsoTransform>();
    }

    public override TaskStatus OnUpdate()
    {
        var rect = boundary.Value;
        var position = _thisIso.Position;

        // For example, a rect from (0,0) of size (10,5) and position (3,7,4) tests point (3,4),
        // which is inside, so the task succeeds.
        if (rect.Contains(new Vector2(position.x, _thisIso.Position.z)))
        {
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Failure;
        }
    }
}
