/*
 * Plays the particle system once and then, while loopDelay is positive, replays it every loopDelay
 * seconds until Stop halts both the particles and the coroutine.
 */
using UnityEngine;
using System.Collections;

public class ParticleLooper : MonoBehaviour
{
	private ParticleSystem _particle = null;

	public float loopDelay = 0f;

	private Coroutine loopCoroutine;

	void Awake ()
	{
		_particle = GetComponent<ParticleSystem>();
	}

	public void Play()
	{
		if (_particle != null) {
			if (loopCoroutine != null) {
				StopCoroutine (loopCoroutine);
			}
			loopCoroutine = StartCoroutine (Loop ());
		} else {
			Debug.LogError ("no ParticleSystem component");
		}
	}

	IEnumerator Loop()
	{
		_particle.Play ();

		// loopDelay is read again on every pass, so setting it to zero ends the looping after the
		// current wait.
		while (loopDelay > 0f)
		{
			yield return new WaitForSeconds (loopDelay);

			_particle.Play ();
		}
	}

	public void Stop()
	{
		if (_particle != null) {
			_particle.Stop ();
			if (loopCoroutine != null) {
				StopCoroutine (loopCoroutine);
			}
			loopCoroutine = null;
		} else {
			Debug.LogError ("no ParticleSystem component");
		}
	}
}
