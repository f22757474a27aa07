/*
 * Writes into the shared result the position that MMTools.GetIsoPosition returns for the given
 * object type and name, and always reports success.
 */
using Assets.UltimateIsometricToolkit.Scripts.Core;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Welravia;
using UnityEngine;

[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class GetIsoPosition: Action
{
    public ObjectType posType;
    public SharedString posName;

    public SharedVector3 result;

    public override TaskStatus OnUpdate()
    {
        result.Value = MMTools.GetIsoPosition(posType, posName.Value);
        return TaskStatus.Success;
    }
}
