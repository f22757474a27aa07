/*
 * Drives a character's effects. A running particle trail is aimed against the direction of travel
 * and plays only while the object moves. A one-shot buff burst with sound hides itself after one
 * duration, and a sprite is shown or hidden by FxOn and FxOff. Awake needs the RunningFx and
 * BuffFx children, and LateUpdate samples movement only after RunningFxOn.
 */
using UnityEngine;
using System.Collections;

public class RunningFxController : MonoBehaviour
{
	private ParticleSystem _fx;
	private ParticleSystem _buffActivateFx;
	private AudioSource _buffActivateAudio;
	private SpriteRenderer _fxOnRenderer;
	private const float _activateThreshold = 0.04f;
	Vector3 _prevPosition;

	private const float updatePeriod = 0.01f;
	private float internalTimer;

	bool fxEnabled;
	bool runningFxEnabled = false;

	void Awake() {
		_fx = transform.Find("RunningFx").GetComponent<ParticleSystem>();
		if (_fx == null) {
			Destroy (gameObject);
			return;
		}

		_buffActivateFx = transform.Find("BuffFx").GetComponent<ParticleSystem>();

		_fxOnRenderer = GetComponent<SpriteRenderer> ();
		_fxOnRenderer.enabled = false;

		_buffActivateAudio = _buffActivateFx.GetComponent<AudioSource>();

		internalTimer = 0f;
		runningFxEnabled = false;
		_fx.gameObject.SetActive (false);
		_buffActivateFx.gameObject.SetActive (false);
	}


	void LateUpdate(){
		if (runningFxEnabled == false) {
			return;
		}
		internalTimer += Time.deltaTime;
		// At most one sample runs per frame. Subtracting the period keeps the remainder, so a
		// 0.016 s frame leaves 0.006 s toward the next sample.
		if (internalTimer > updatePeriod) {
			internalTimer -= updatePeriod;
			float distance = Vector2.Distance (transform.position, _prevPosition);
			// If the object moved more than 0.04 units since the last sample, the trail plays and
			// is aimed; otherwise it stops.
			if (distance > _activateThreshold) {
				Vector2 vector = _prevPosition - transform.position;
				var angle = Vector2.Angle (Vector2.up, vector);
				// Vector2.Angle is unsigned (0–180). When the backward vector points right it is
				// mirrored, so the Z rotation turns clockwise: (1,0) gives 90, which becomes 270.
				if (_prevPosition.x > transform.position.x) {
					angle = 360f - angle;
				}
				_fx.transform.eulerAngles = new Vector3 (60f, 0f, angle);

				if (_fx.isStopped) {
					_fx.Play ();
				}
			} else {
				if (_fx.isPlaying) {
					_fx.Stop ();	
				}
			}	
			_prevPosition = transform.position;
		}
	}

	public void ActivateSoundAndFx(){
		StartCoroutine(BuffActivateSequence());
	}
	IEnumerator BuffActivateSequence()
	{
		_buffActivateFx.gameObject.SetActive (true);
		_buffActivateFx.Play ();
		_buffActivateAudio.Play ();

		// Waits one main duration of the burst before hiding it again.
		yield return new WaitForSeconds(_buffActivateFx.main.duration);

		_buffActivateFx.gameObject.SetActive (false);
	}

	public void FxOn(){
		if (_fxOnRenderer.enabled == false) {
			Debug.Log ("FxOn");
			_fxOnRenderer.enabled = true;	
		}
	}

	public void FxOff(){
		if (_fxOnRenderer.enabled == true ) {
			Debug.Log ("FxOff");
			_fxOnRenderer.enabled = false;
		}
	}

	public void RunningFxOn(){
		if (runningFxEnabled == false) {
			_fx.gameObject.SetActive (true);
			_prevPosition = transform.position;
			runningFxEnabled = true;

		}
	}

	public void RunningFxOff(){
		if (runningFxEnabled == true) {
			runningFxEnabled = false;
			_fx.Stop ();
			_fx.gameObject.SetActive (false);
		}
	}
		
	private void OnDisable()
	{
		if (_fx != null)
			_fx.Stop();
	}
}
