/*
 * Destroys its GameObject once the attached ParticleSystem's main duration has passed after Start.
 */
using UnityEngine;

public class ParticleSelfDestory: MonoBehaviour
{

    private ParticleSystem particle;

    private void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        Destroy(gameObject, particle.main.duration);
    }
}
