// Stand-in for DoozyUI's UIElement, UIManager and UIToggle (DoozyUI): an element shown or hidden (instantly or
// "animated", which here ends at once) that reports isVisible; UIManager finds elements by name and category.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName = "~Element Name~";
        public string elementCategory = "Uncategorized";
        public bool startHidden;
        public bool disableWhenHidden;
        bool visible = true;

        public bool isVisible { get { return visible; } }

        void Awake()
        {
            UIManager.Register(this);
            if (startHidden) Hide(true);
        }

        void OnDestroy() { UIManager.Unregister(this); }

        public void Show(bool instantAction = false)
        {
            visible = true;
            if (disableWhenHidden && !gameObject.activeSelf) gameObject.SetActive(true);
        }

        /// <summary>
        /// Show and Hide only change the visible flag and, with disableWhenHidden, the object's
        /// active state; nothing fades or moves as in DoozyUI's animated elements.
        /// </summary>
        public void Hide(bool instantAction = false, bool shouldDisable = true)
        {
            visible = false;
            if (disableWhenHidden && shouldDisable) gameObject.SetActive(false);
        }
    }

    public class UIManager : MonoBehaviour
    {
        static readonly List<UIElement> elements = new List<UIElement>();
        static UIManager() { Engine.Resetting += () => elements.Clear(); }

        internal static void Register(UIElement e) { if (!elements.Contains(e)) elements.Add(e); }
        internal static void Unregister(UIElement e) { elements.Remove(e); }

        public static List<UIElement> GetUiElements(string elementName, string elementCategory)
        {
            elements.RemoveAll(e => e == null);
            return elements.FindAll(e => e.elementName == elementName && (string.IsNullOrEmpty(elementCategory) || e.elementCategory == elementCategory));
        }

        public static void ShowUiElement(string elementName, string elementCategory = "Uncategorized", bool instantAction = false)
        { foreach (var e in GetUiElements(elementName, elementCategory)) e.Show(instantAction); }

        public static void HideUiElement(string elementName, string elementCategory = "Uncategorized", bool instantAction = false)
        { foreach (var e in GetUiElements(elementName, elementCategory)) e.Hide(instantAction); }
    }

    // A toggle button; IsOn also sets a UnityEngine.UI.Toggle on the same object, if there is one.
    public class UIToggle : MonoBehaviour
    {
        bool isOn;
        public bool IsOn
        {
            get { return isOn; }
            set { isOn = value; var t = GetComponent<Toggle>(); if (t != null) t.isOn = value; }
        }
    }
}
