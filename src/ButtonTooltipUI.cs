/*
 * Caches the Button, and its click handler returns early for a non-interactable button and
 * otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonTooltipUI : uFrame.Kernel.uFrameComponent ,IPointerClickHandler {
    public string gdeTooltipKey;
    Button button;

    void Awake()
    {
        button = GetComponent<Button>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!button.interactable)
        {
            return;
        }
    }
}
