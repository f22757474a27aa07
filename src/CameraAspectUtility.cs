/*
 * Pillarboxes the attached camera on screens wider than 2:1. It also makes sure one persistent
 * background camera exists, which draws nothing and clears to black behind the bars.
 */
using UnityEngine;

public class CameraAspectUtility : MonoBehaviour 
{
	private Camera _camera;

	private static Camera backgroundCam;

    private float _wantedAspectRatio = 2.0f;

	private void Awake()
	{
		this._camera = this.GetComponent<Camera>();

		if(!this._camera)
		{
			Debug.LogError("No camera available");
			return;
		}

		SetCamera();
	}

	public void SetCamera()
	{
		var screenRatio = (float)Screen.width / (float)Screen.height;

		if( screenRatio > this._wantedAspectRatio)
		{            
            // Example: 2560x1080 gives a ratio of 2.37 and an inset of about 0.156, so the
            // viewport starts at x 0.078 and is 0.844 wide. Screens at or below 2:1 keep their
            // rect.
            float inset = 1.0f - this._wantedAspectRatio / screenRatio;

            this._camera.rect = new Rect(inset / 2.0f, 0.0f, 1.0f - inset, 1.0f );
		}

        if( !backgroundCam ) {
			var background = new GameObject("BackgroundCam", typeof(Camera));

			backgroundCam = background.GetComponent<Camera>();

			backgroundCam.depth = int.MinValue;
			backgroundCam.clearFlags = CameraClearFlags.SolidColor;
			backgroundCam.backgroundColor = Color.black;
			backgroundCam.cullingMask = 0;

			GameObject.DontDestroyOnLoad(backgroundCam.gameObject);
		}
	}
}
