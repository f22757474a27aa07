/*
 * Logs every value change of the Toggle on this object. Test turns it on, which raises the
 * callback when it was off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestToggle : MonoBehaviour
{
    Toggle testToggle;

    private void Awake()
    {
        testToggle = GetComponent<Toggle>();
        testToggle.onValueChanged.AddListener((active) => OnTestToggleSelected(active));
    }

    public void Test()
    {
        testToggle.isOn = true;
    }
    
    private void OnTestToggleSelected(bool active)
    {
        Debug.Log("active : " + active);
    }
}
