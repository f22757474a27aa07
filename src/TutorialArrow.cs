/*
 * Places a world-space sprite arrow on the TriggerIcon child of a target found by type and name,
 * runs MMHelper's FadeIn once in Start, then bobs the arrow vertically. Bobbing waits until the
 * sprite is fully opaque. OnDisable restores full alpha, so the arrow bobs at once when it is
 * enabled again, because Start runs only on first activation.
 */
using System.Collections;
using UnityEngine;

// In world tutorial arrow 
// find arrownObject by targetName
public class TutorialArrow : uFrame.Kernel.uFrameComponent
{
    public Welravia.ObjectType targetObjectType;
    public string targetName;

    SpriteRenderer _sr;
    float _angle;
    float _fadeInDuration = 1.5f;

    float _maxUpAndDown = 0.003f;
    float _speed = 200f;

    private void OnEnable()
    {
        GameObject go = MMTools.GetObject(targetObjectType, targetName);

        if (go == null)
        {
            Debug.LogError("Could not find target {0} " + targetName);
            return;
        }

        var pos = go.transform.Find("TriggerIcon");
        transform.position = pos.position;
    }

    private void OnDisable()
    {
        _sr.color = new Color(_sr.color.r, _sr.color.g, _sr.color.b, 1);
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        _sr = GetComponent<SpriteRenderer>();
    }

    private IEnumerator Start()
    {
        yield return StartCoroutine(MMHelper.Instance.FadeIn(_sr, _fadeInDuration));
    }

    private void Update()
    {
        float angleDelta = _speed * Time.deltaTime;

        if (_sr.color.a >= 1 && angleDelta > 0)
        {
            _angle += angleDelta;
            if (_angle > 360)
            {
                _angle -= 360;
            }

            // Each frame adds a sine-weighted step to the current height instead of setting an
            // absolute offset. At 200 per second the angle wraps every 1.8 seconds, so the steps
            // cancel out over one cycle.
            transform.position = new Vector3(transform.position.x, transform.position.y + _maxUpAndDown * Mathf.Sin(_angle * Mathf.Deg2Rad), transform.position.z);
        }
    }
}
