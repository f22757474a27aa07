/*
 * Slowly scrolls the ScrollRect on the same object downward whenever the user is not dragging it,
 * and starts from the top on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AutoScrollRectUI : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
    ScrollRect _scrollRect;
    bool _isDragging;
    float _autoscrollVelocity;
    float _autoscrollBeginThreshold;

    void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _isDragging = false;
        _autoscrollVelocity = 0.02f;
        _autoscrollBeginThreshold = 5;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        _isDragging = true;
    }

    public void OnEndDrag(PointerEventData data)
    {
        _isDragging = false;
    }

    void Update()
    {
        if (!_isDragging)
        {
            // Auto-scroll pauses while leftover fling velocity is 5 or more. Otherwise it lowers
            // the normalized position by 0.02 per second, so top to bottom takes 50 seconds, and
            // the clamp keeps it within 0 to 1.
            if (_scrollRect.velocity.magnitude < _autoscrollBeginThreshold)
            {
                _scrollRect.verticalNormalizedPosition -= _autoscrollVelocity * Time.deltaTime;
                _scrollRect.verticalNormalizedPosition = Mathf.Clamp01(_scrollRect.verticalNormalizedPosition);
            }
        }
    }

    void OnEnable()
    {
        _scrollRect.verticalNormalizedPosition = 1;
    }
}
