/*
 * UI version of the bobbing arrow: each enable fades the Image alpha up, and Update moves the
 * anchored position in a sine pattern once alpha reaches 1. Reset makes the image transparent and
 * deactivates it, so the next OnEnable fades in from zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TutorialArrowForUI : uFrame.Kernel.uFrameComponent
{
    Image _img;
    float _angle;
    float _fadeInDuration = 1.5f;

    float _maxUpAndDown = 0.7f;
    float _speed = 200f;

    private void Awake ()
    {
        _img = GetComponent<Image>();
    }

    void OnEnable ()
    {
        StartCoroutine (FadeIn ());
    }

    public IEnumerator FadeIn ()
    {
        while (_img.color.a < 1)
        {
            // Alpha rises by deltaTime / 1.5 per frame, so a fade from 0 takes about 1.5 seconds
            // at any frame rate.
            _img.color = new Color (_img.color.r, _img.color.g, _img.color.b, _img.color.a + (Time.deltaTime / _fadeInDuration));
            yield return null;
        }
    }

	// Update is called once per frame
	void Update () {
        float angleDelta = _speed * Time.deltaTime;

        if (_img.color.a >= 1 && angleDelta > 0)
        {
            _angle += angleDelta;
            if (_angle > 360)
            {
                _angle -= 360;
            }

            (transform as RectTransform).anchoredPosition = new Vector2 ((transform as RectTransform).anchoredPosition.x, (transform as RectTransform).anchoredPosition.y + _maxUpAndDown * Mathf.Sin(_angle * Mathf.Deg2Rad));
		}
	}

    void Reset()
    {
        if (_img == null)
        {
            _img = GetComponent<Image>();
        }
        _img.color = new Color(_img.color.r, _img.color.g, _img.color.b, 0);
        gameObject.SetActive(false);
    }
}
