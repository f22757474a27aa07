/*
 * Bobs a UI element's anchored position up and down every frame, with no fade gate; the angle
 * advances 200 per second and wraps past 360.
 */
using UnityEngine;

public class FloatingMoveForUI : MonoBehaviour
{
    private float angle;
    private float maxUpAndDown = 0.7f;
    private float speed = 200f;

    private void Update()
    {
        this.angle += this.speed * Time.deltaTime;

        if (this.angle > 360f)
        {
            this.angle -= 360f;
        }

        (this.transform as RectTransform).anchoredPosition = new Vector2((this.transform as RectTransform).anchoredPosition.x, (this.transform as RectTransform).anchoredPosition.y + this.maxUpAndDown * Mathf.Sin(this.angle * Mathf.Deg2Rad));
    }
}
