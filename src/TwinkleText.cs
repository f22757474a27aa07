/*
 * Hides the attached TextMeshPro text on Awake and shows it 1.3 seconds after Start, using a
 * coroutine.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using DG.Tweening;

public class TwinkleText : MonoBehaviour
{
    private TextMeshProUGUI _textTapToStart;

    private void Awake()
    {
        _textTapToStart = GetComponent<TextMeshProUGUI>();

        _textTapToStart.enabled = false;
    }

    private void Start()
    {
        StartCoroutine(StartTwinkleText());
    }

    private IEnumerator StartTwinkleText()
    {
        // Enabling happens once; the text does not blink afterward.
        yield return new WaitForSeconds(1.3f);

        _textTapToStart.enabled = true;
    }

    private void OnDestroy()
    {
    }
}
