/*
 * Narrows UI raycast hits on this RectTransform to the shape of its 2D collider.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Collider2D))]
public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter {

    Collider2D myCollider;
    RectTransform rectTransform;

    private void Awake()
    {
        myCollider = GetComponent<Collider2D>();
        rectTransform = GetComponent<RectTransform>();
    }

    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
    {
        Vector3 worldPoint = Vector3.zero;
        // The screen point is first projected onto the rect's plane. If that fails the hit is
        // rejected; otherwise it counts only when the collider overlaps the world point.
        bool isValid = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldPoint);
        if (isValid)
        {
            isValid = myCollider.OverlapPoint(worldPoint);
        }

        return isValid;
    }
}
