/*
 * Test switches off every toggle registered with the ToggleGroup on this same object.
 */
using UnityEngine;
using UnityEngine.UI;


public class TestToggleGroup : MonoBehaviour
{
    public Toggle[] toggle;
    ToggleGroup toggleGroup;

    private void Awake()
    {
        toggleGroup = GetComponent<ToggleGroup>();
    }

    public void Test()
    {
        toggleGroup.SetAllTogglesOff();
    }
}
