/*
 * Sets the CanvasScaler's width-or-height match in Awake from the current screen aspect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class AdaptiveCanvasScaleSetter : MonoBehaviour
{
    void Awake()
    {
        //////////////////////////////////////////////////////
        // Adaptive Canvas ScaleFactor Changer
        // Goal : 화면비차이로인한 UI 깨짐을 막기위한기능
        //////////////////////////////////////////////////////
		CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
		Debug.Log("Screen Width, Height : " + Screen.width + ", " + Screen.height);

		float currentScreenScale = (float)Screen.width / (float)Screen.height;
		float originScreenScale = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;

		// A screen wider than the reference matches height (1), otherwise width (0). For example,
		// a 2340x1080 screen (2.17) against a 1280x720 reference (1.78) gives 1.
		canvasScaler.matchWidthOrHeight = currentScreenScale > originScreenScale ? 1 : 0;
	}
}
