/*
 * One language's text style for a TextLocalizer label, set in the inspector: the font and optional
 * material preset, optional auto-sizing bounds, a font size (0 keeps the label's) and spacing that
 * replaces the label's only when overrideSpacingOption is on. language names the language by its
 * code, the same code as Localization.Language.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class TextLocalStyle
{
    public enum Language
    {
        kr,
        jp,
        en,
        de,
        fr
    }

    public Language language;

    public TMP_FontAsset font;
    public Material materialPreset;

    public bool autoSize;
    public float minSize;
    public float maxSize;
    public float fontSize;

    public bool overrideSpacingOption;
    public float characterSpacing;
    public float wordSpacing;
    public float lineSpacing;
    public float paragraphSpacing;
}
