/*
 * Extension methods the game's scripts call on strings, lists, components, rect transforms and toggles. ConvertStringToEnum and
 * ReplaceLastOccurrence are MMTools' own methods, called as extensions.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods
{
    /// <summary>
    /// Parses a position written by Vector3.ToString, such as "(1.0, 2.5, 0.0)": the parentheses
    /// are optional and missing components are 0.
    /// </summary>
    public static Vector3 ToVector3(this string value)
    {
        string[] parts = value.Trim().TrimStart('(').TrimEnd(')').Split(',');
        return new Vector3(ParseComponent(parts, 0), ParseComponent(parts, 1), ParseComponent(parts, 2));
    }

    private static float ParseComponent(string[] parts, int index)
    {
        float component;
        if (index < parts.Length && float.TryParse(parts[index].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out component))
            return component;
        return 0f;
    }

    /// <summary>
    /// True when index points at an element of the list or array.
    /// </summary>
    public static bool IsValidIndex<T>(this IList<T> list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }

    /// <summary>
    /// The component of type T on the same object, added first when there is none.
    /// </summary>
    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        T found = component.GetComponent<T>();
        return found != null ? found : component.gameObject.AddComponent<T>();
    }

    public static void SetValue(this Toggle toggle, bool value)
    {
        toggle.SetIsOnWithoutNotify(value);   // shows the value without running the toggle's handlers
    }

    public static RectTransform rectTransform(this Component component) { return component == null ? null : component.transform as RectTransform; }
    public static RectTransform rectTransform(this GameObject gameObject) { return gameObject == null ? null : gameObject.transform as RectTransform; }
    public static float GetWidth(this RectTransform rt) { return rt.rect.width; }
    public static float GetHeight(this RectTransform rt) { return rt.rect.height; }
    public static void SetWidth(this RectTransform rt, float width) { rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width); }
    public static void SetHeight(this RectTransform rt, float height) { rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height); }
}
