/*
 * Expands and collapses a toggle's "MiddleBlock" panel by animating its layout min height, and
 * colors the block to show whether it is locked. Awake caches the Toggle and layout components and
 * subscribes OnValueChanged, which either rejects the change when locked or starts the height
 * coroutine. The coroutine drives the block and the root layout heights together, so the
 * surrounding layout group grows and shrinks with the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ToggleElement : MonoBehaviour
{
    private Toggle toggleComponent;

    private Text labelText;

    private RectTransform rectTransform;

    private LayoutElement layout;
    private LayoutElement midBlockLayout;

    public bool isLocked;

    /// <summary>
    /// Heights in layout units: 700 when expanded, 140 when collapsed.
    /// </summary>
    private const int elementMaxHeight = 700;
    private const int elementMinHeight = 140;

    public void Awake()
    {
        toggleComponent = GetComponent<Toggle>();
        toggleComponent.onValueChanged.AddListener(OnValueChanged);

        layout = GetComponent<LayoutElement>();
        layout.minHeight = elementMinHeight;

        // Throws if no "MiddleBlock" child exists.
        midBlockLayout = transform.Find("MiddleBlock").GetComponent<LayoutElement>();
        midBlockLayout.minHeight = elementMinHeight;

        isLocked = false;
    }

    public void Start()
    {
        SetBlockColor();
    }
    
    public void OnEnabled()
    {
        SetBlockColor();
    }

    private void OnEnable()
    {
        SetBlockColor();
    }

    public void SetBlockColor()
    {
        // Yellow marks an unlocked element and gray a locked one.
        Color color = isLocked == false ? Color.yellow : Color.gray;
        transform.Find("MiddleBlock/UpperBlock").GetComponent<Image>().color = color;
        transform.Find("MiddleBlock/LowerBlock").GetComponent<Image>().color = color;
    }

    private void OnValueChanged(bool state)
    {
        // A locked element is forced back off and never animates.
        if (isLocked)
        {
            toggleComponent.isOn = false;
            return;
        }

        if (state)
        {
            // Starting from the current height lets a reversal mid-animation continue smoothly
            // from where it is.
            StartCoroutine(BoxHeightChangeWithAnim(midBlockLayout.minHeight, elementMaxHeight, 0.3f));
        }
        else
        {
            StartCoroutine(BoxHeightChangeWithAnim(midBlockLayout.minHeight, elementMinHeight, 0.3f));
        }
    }

    //设置midBlock高度
    IEnumerator BoxHeightChangeWithAnim(float from, float to, float duration)
    {
        float internalTimer = 0;

        // A zero duration leaves the heights unchanged.
        if (duration == 0)
        {
            yield break;
        }

        while (internalTimer < duration)
        {
            // The fraction runs from 1 to 0, so the height moves from "from" to "to"; e.g. 140 to
            // 700 over 0.3 s gives 420 at 0.15 s.
            midBlockLayout.minHeight = Mathf.Lerp(to, from, (duration - internalTimer) / duration);
            layout.minHeight = midBlockLayout.minHeight;
            
            yield return null;
            internalTimer += Time.deltaTime;
        }

        // Snaps to the exact target, since the last frame usually stops short of it.
        midBlockLayout.minHeight = to;
        layout.minHeight = midBlockLayout.minHeight;
    }
}
