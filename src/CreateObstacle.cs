/*
 * Spawns a copy of prefab at this object's isometric position and places it under this object's
 * parent, so it becomes a sibling. The task fails when no prefab is assigned.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[TaskCategory("Welravia")]
[RequireComponent(typeof(IsoTransform))]
public class CreateObstacle : BehaviorDesigner.Runtime.Tasks.Action
{
    public GameObject prefab;

    private GameObject _obstacle;

    public override TaskStatus OnUpdate()
    {
        if (this.prefab == null)
        {
            return TaskStatus.Failure;
        }

        this._obstacle = GameObject.Instantiate(prefab);

        if (this._obstacle == null)
        {
            return TaskStatus.Failure;
        }

        // The prefab needs an IsoTransform, because the position is copied in isometric
        // coordinates.
        this._obstacle.GetComponent<IsoTransform>().Position = this.GetComponent<IsoTransform>().Position;
        this._obstacle.transform.SetParent(this.transform.parent);

		return TaskStatus.Success;
	}
}
