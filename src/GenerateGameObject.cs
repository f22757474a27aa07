/*
 * Behavior tree action that clones an object under the agent's transform, places it at a given iso
 * position and stores the clone in a shared variable.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Assets.UltimateIsometricToolkit.Scripts.Core;

[TaskCategory("Welravia")]
public class GenerateGameObject : Action
{
    public SharedGameObject targetObject;
    public SharedVector3 positionToGenerate;
    public SharedGameObject generatedObject;
    public override TaskStatus OnUpdate()
    {

        if (targetObject.Value == null)
        {
            return TaskStatus.Failure;
        }

        generatedObject.Value = Instantiate(targetObject.Value);
        // Passing false keeps the clone's local transform values instead of preserving its world
        // pose.
        generatedObject.Value.transform.SetParent(transform, false);

        var iso = generatedObject.Value.GetComponent<IsoTransform>();
        if (iso == null)
        {
            // A clone without IsoTransform can't be placed, so it is destroyed and the output
            // cleared before failing.
            GameObject.Destroy(generatedObject.Value);
            generatedObject.Value = null;
            return TaskStatus.Failure;
        }
        iso.Position = positionToGenerate.Value;
        return TaskStatus.Success;
    }

}
