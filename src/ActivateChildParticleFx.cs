/*
 * Turns on each direct child of the target that carries a ParticleSystem and plays it, and plays
 * an AudioSource on that same child if one exists. The task fails when the target is empty.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class ActivateChildParticleFx : BehaviorDesigner.Runtime.Tasks.Action
{
    public SharedGameObject target;

    public override TaskStatus OnUpdate ()
	{
        if (target.Value == null)
        {
            return TaskStatus.Failure;
        }

        // Only direct children are checked, so grandchildren with particle systems are never
        // started.
        for (int i = 0; i < target.Value.transform.childCount; i++)
        {
            ParticleSystem fx = target.Value.transform.GetChild(i).GetComponent<ParticleSystem>();

            if (fx != null)
            {
                fx.gameObject.SetActive(true);
                fx.Play();

                AudioSource audioSource = fx.GetComponent<AudioSource>();
                if (audioSource != null)
                {
                    audioSource.Play();
                }
            }
        }


		return TaskStatus.Success;
	}
}
