/*
 * Extension methods the game's scripts call on strings and lists. ConvertStringToEnum and
 * ReplaceLastOccurrence are MMTools' own methods, called as extensions.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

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
}
