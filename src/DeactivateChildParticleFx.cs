/*
 * Stops and hides each direct child of the target that has a ParticleSystem. The task fails when
 * the target is empty and otherwise succeeds in one update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class DeactivateChildParticleFx : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject target;

    public override TaskStatus OnUpdate ()
	{
        if (target.Value == null)
        {
            return TaskStatus.Failure;
        }

        for (int i = 0; i < target.Value.transform.childCount; i++)
        {
            ParticleSystem fx = target.Value.transform.GetChild(i).GetComponent<ParticleSystem>();

            if (fx != null)
            {
                // Stop is called while the object is still active, before it is hidden.
                fx.Stop();                
                fx.gameObject.SetActive(false);
            }
        }

		return TaskStatus.Success;
	}
}
