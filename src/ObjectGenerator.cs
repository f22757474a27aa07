/*
 * Behavior tree action that spawns amount clones of an object under the agent's transform, each at
 * a random iso X/Z inside a rectangle, and records them in a shared list. OnStart empties the
 * list, so it holds only the clones from the current run; amount of zero or less spawns nothing
 * and still succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[TaskCategory("Welravia")]
public class ObjectGenerator : Action
{

    public SharedGameObject targetObject;
    public SharedRect targetZone;
    public int amount;
    public SharedGameObjectList generatedObjectList;

    public override void OnStart()
    {
        generatedObjectList.Value.Clear();
    }

    public override TaskStatus OnUpdate()
    {
        if (targetObject.Value == null)
        {
            return TaskStatus.Failure;
        }

        for (int i = 0; i < amount; i++)
        {
            var obj = Instantiate(targetObject.Value);
            obj.transform.SetParent(transform, false);
            var iso = obj.GetComponent<IsoTransform>();

            if (iso == null)
            {
                // A clone lacking IsoTransform gets one added so it can still be placed.
                iso = obj.AddComponent<IsoTransform>();
            }

            // Y stays 0; the rect's x range gives X and its y range gives Z.
            Vector3 isoPosition = Vector3.zero;
            isoPosition.x = Random.Range(targetZone.Value.xMin, targetZone.Value.xMax);
            isoPosition.z = Random.Range(targetZone.Value.yMin, targetZone.Value.yMax);
            iso.Position = isoPosition;

            generatedObjectList.Value.Add(obj);
        }

        return TaskStatus.Success;
    }
}
