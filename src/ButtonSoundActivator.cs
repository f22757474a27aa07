/*
 * Publishes a UI sound command for a Button on pointer down or on release, depending on
 * operationType. A release counts only if the pointer went down here and did not leave. When a
 * ScrollRect is assigned, drags are forwarded to it and the button is made non-interactable
 * meanwhile, which blocks the sound through the interactable check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using uFrame.Kernel;
using Welravia;

/// <summary>
/// 버튼 클릭시 사운드를 출력해준다.
/// 버튼의 위치가 이동하면 버튼 클릭으로 처리하지 않기위해 scroll 중에는 작동하지 않는다.
/// </summary>
public class ButtonSoundActivator : MonoBehaviour, IPointerUpHandler, IPointerExitHandler, IPointerDownHandler, IDragHandler, IEndDragHandler, IBeginDragHandler 
{
    public enum OperationType
    {
        TouchUp,
        TouchDown,
    }

    public string buttonSoundName = "button";
    public CanvasGroup canvasGroup;
    public ScrollRect scrollRect;
    public OperationType operationType;

    private Button _button;
    private PlayUIEffectSoundCommand _playUIEffectCommand;
    private bool _didTouchDown;
    private bool _prevButtonInteractable;

    private void Awake()
    {
        _button = GetComponent<Button>();
        _playUIEffectCommand = new PlayUIEffectSoundCommand();
        _didTouchDown = false;

        // The sound name is fixed here, so later edits to buttonSoundName have no effect, and null
        // or empty falls back to "button". One command object is reused for every publish.
        _playUIEffectCommand.SoundName = !string.IsNullOrEmpty(buttonSoundName) ? buttonSoundName : "button";
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (operationType == OperationType.TouchDown)
        {
            PlayEffectSound();
        }
        _didTouchDown = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The prior interactable state is saved so OnEndDrag restores it instead of forcing the
        // button on.
        _prevButtonInteractable = _button.interactable;

        if (scrollRect != null)
        {
            _button.interactable = false;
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
            _button.interactable = _prevButtonInteractable;
            scrollRect.OnEndDrag(eventData);
        }

        // In TouchUp mode, a drag that ends while the press is still tracked also plays the sound.
        if (operationType == OperationType.TouchUp && _didTouchDown)
        {
            PlayEffectSound();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_didTouchDown && operationType == OperationType.TouchUp)
        {
            PlayEffectSound();
        }
        _didTouchDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _didTouchDown = false;
    }

    private void PlayEffectSound()
    {
        if (canvasGroup != null)
        {
            // A sound plays only when the button, the CanvasGroup if one is assigned, and the
            // uFrame kernel are all active.
            if (canvasGroup.interactable && _button.interactable && uFrameKernel.Instance.isActiveAndEnabled)
            {
                uFrameKernel.EventAggregator.Publish(_playUIEffectCommand);
            }
        }
        else if (_button.interactable && uFrameKernel.Instance.isActiveAndEnabled)
        {
            uFrameKernel.EventAggregator.Publish(_playUIEffectCommand);
        }
    }

}
