/*
 * Rotates the object about z by speed degrees each frame, so the turn rate follows the frame rate.
 */
using UnityEngine;
using System.Collections;

public class SpinTexture : MonoBehaviour {

	public float speed = 7f;

	void Start() {
		StartCoroutine (Spin ());
	}

	IEnumerator Spin() {
		while (true) {
			yield return null;
			transform.Rotate (0, 0, -speed);
		}
	}

}
