/*
 * Plays a UI sound for a toggle through the kernel's event aggregator, either when the press
 * starts or when it is released. OnPointerDown arms a flag that OnPointerUp requires and
 * OnPointerExit clears, so a release only sounds when the pointer went down on the toggle and
 * stayed there. Drag events are passed on to an optional ScrollRect, so a drag that starts on the
 * toggle still scrolls the list. The sound is published only while the toggle, and the canvas
 * group if one is set, are interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using uFrame.Kernel;
using Welravia;

public class ToggleSoundActivator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public enum OperationType
    {
        TouchUp,
        TouchDown
    }

    public CanvasGroup canvasGroup;
    public ScrollRect scrollRect;

    /// <summary>
    /// Read once in Awake; later changes do not affect the sound played.
    /// </summary>
    public string toggleSoundName = "button";
    public OperationType operationType = OperationType.TouchUp;

    private Toggle _toggle;

    private PlayUIEffectSoundCommand _playUIEffectCommand;

    private bool _didTouchDown;

    private void Awake()
    {
        _toggle = GetComponent<Toggle>();

        // The command is created once and published again on each press.
        _playUIEffectCommand = default(PlayUIEffectSoundCommand);

        _didTouchDown = false;

        // sound reference name validation.
        _playUIEffectCommand.SoundName = string.IsNullOrEmpty(toggleSoundName) ? "button" : toggleSoundName;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (operationType == OperationType.TouchDown)
        {
            // In TouchDown mode the sound plays immediately, and the armed flag has no effect on
            // release.
            PlayEffectSound();
        }

        // ignore OnPointerUp internally invoked by Canvas Raycaster.
        _didTouchDown = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            scrollRect.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            scrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (scrollRect != null)
        {
            scrollRect.OnEndDrag(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // play up sound when only touch-down occurred.
        if (_didTouchDown && operationType == OperationType.TouchUp)
        {
            PlayEffectSound();
        }

        // Disarms after each release so a later up with no down stays silent.
        _didTouchDown = false;
    }

    // ignore OnPointerUp internally invoked by Canvas Raycaster.
    public void OnPointerExit(PointerEventData eventData)
    {
        _didTouchDown = false;
    }

    private void PlayEffectSound()
    {
        // Without a canvas group only the toggle's own interactable state and the kernel are
        // checked.
        if (canvasGroup != null)
        {
            if (canvasGroup.interactable && _toggle.interactable && uFrameKernel.Instance.isActiveAndEnabled)
            {
                uFrameKernel.EventAggregator.Publish(_playUIEffectCommand);
            }
        }
        else
        {
            if (_toggle.interactable && uFrameKernel.Instance.isActiveAndEnabled)
            {
                uFrameKernel.EventAggregator.Publish(_playUIEffectCommand);
            }
        }
    }
}
