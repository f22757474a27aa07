/*
 * On Awake, gives this object's Canvas the camera of the object named UICamera and puts the canvas
 * on the UI sorting layer.
 */
using UnityEngine;

public class UICameraAssignInLevelScene : UnityEngine.MonoBehaviour
{
	void Awake()
	{
		var cam = GameObject.Find("UICamera").GetComponent<Camera>();
		var canvas = this.transform.GetComponent<Canvas>();
		canvas.worldCamera = cam;
		canvas.sortingLayerName = "UI";
	}
}
