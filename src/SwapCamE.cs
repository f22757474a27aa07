/*
 * Debug camera follower that moves this object in x and y toward one of several look targets,
 * either smoothed or instantly, and cycles the chosen target with an on-screen Swap button.
 */
using UnityEngine;

public class SwapCamE : UnityEngine.MonoBehaviour
{
	public Transform[] LookObjects;
	public int MaxCam = 1;

	public int CamNum = 0;

	public bool Getswap = true; 
	public bool smooth = true;
	public Transform target;
	public float smoothTime;

	private Vector2 velocity;
	private int x = 1;
	private int y = 1;
	private int b = 1;
	private int c = 1;

	void Update()
	{
		if (Getswap == true)
		{
			target = LookObjects[CamNum];
		}
		if (target)
		{
			if (smooth)
			{
				// z is kept so that the camera's depth never changes.
				transform.position = new Vector3(Mathf.SmoothDamp(transform.position.x, target.position.x, ref velocity.x, smoothTime), Mathf.SmoothDamp(transform.position.y, target.position.y, ref velocity.y, smoothTime), transform.position.z);
			}
			else
			{
				transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
			}
		}
	}

	void Start()
	{
		// Three look objects give MaxCam 2, so the button cycles CamNum through 0, 1, 2 and back
		// to 0.
		MaxCam = LookObjects.Length - 1;

		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	}

	void CamSwap()
	{
		
		if (CamNum == MaxCam)
		{
			CamNum = 0;
		}
		else
		{
			CamNum = CamNum + 1;
		}
	}

	void OnGUI() {

		if(GUI.Button(new Rect(10*x,70*y,50*b,30*c),"Swap")) { 
			CamSwap();
		}
	}
}
