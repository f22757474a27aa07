/*
 * Spins the object about its z axis on each physics step in which its x-y position moved, and
 * ignores changes in z.
 */
using UnityEngine;

public class WheelRotate : MonoBehaviour
{
    public float rotateSpeed;

    private Vector3 _lastPosition;
    private bool _isMoving;

    void Awake()
    {
        _lastPosition = transform.position;
    }

    void FixedUpdate()
    {
        const float threshold = 0.001f;

        float moveAmount = Vector2.Distance(transform.position, _lastPosition);
        _isMoving = moveAmount > threshold;

        if (_isMoving)
        {
            // A negative angle turns it clockwise, in degrees per fixed step.
            transform.Rotate(Vector3.forward * -rotateSpeed);
        }

        _lastPosition = transform.position;
    }
}
