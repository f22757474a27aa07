/*
 * Sends a named message to a receiver object when two clicks on this UI element arrive within 0.3
 * seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDoubleClick : MonoBehaviour, IPointerClickHandler
{
    public GameObject receiver;
    public string method;
    float _lastClickTime;

    public void OnPointerClick(PointerEventData eventData)
    {
        float currentClickTime = eventData.clickTime;
        // Clicks at 1.0 and 1.2 s differ by 0.2, so the message is sent; a third quick click also
        // triggers it, since each click becomes the new reference.
        if (Mathf.Abs(currentClickTime - _lastClickTime) < 0.3f)
        {
            receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
        _lastClickTime = currentClickTime;
    }
}
