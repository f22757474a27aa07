/*
 * Debug root view that shows or hides its button container.
 */
using uFrame.MVVM.Bindings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
    public class DebugUIRootView : DebugUIRootViewBase
    {
        public GameObject DebugBtnContainer;
        
        public void OnToggleDebugBtnContainer()
        {
            // Inverts the container's own active flag, so each call flips it, regardless of
            // whether its parents are active.
            DebugBtnContainer.SetActive(!DebugBtnContainer.activeSelf);
        }
    }
}
