/*
 * Logs the value passed by a ScrollRect's change event next to its normalized positions each time
 * the view scrolls, so the argument can be compared with the properties. Rebuild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestScrollRect : MonoBehaviour
{
    ScrollRect _scrollRect;
    private void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _scrollRect.onValueChanged.AddListener(OnValueChanged);
    }

    public void Rebuild(CanvasUpdate executing)
    {
    }

    private void OnValueChanged(Vector2 value)
    {
        Debug.Log("#Test# value : " + value);
        Debug.Log("#Test# normalizedPosition : " + _scrollRect.normalizedPosition);
        Debug.Log("#Test# verticalNormalizedPosition : " + _scrollRect.verticalNormalizedPosition);
    }
}
