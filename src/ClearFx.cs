/*
 * Stops every ParticleSystem on this object and its active children and logs how many were found.
 * The objects themselves stay active.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("Welravia")]
public class ClearFx : BehaviorDesigner.Runtime.Tasks.Action
{

    public override TaskStatus OnUpdate()
    {
        ParticleSystem[] particles = this.transform.GetComponentsInChildren<ParticleSystem>();
        Debug.Log(particles.Length.ToString());

        for (int i = 0; i < particles.Length; i ++)
        {
            particles[i].Stop();
        }

        return TaskStatus.Success;
    }

}
