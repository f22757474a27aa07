/*
 * Copies the layout and style settings of a Unity UI Text into plain fields, then applies them to
 * a TextMesh Pro text, so a legacy label can be swapped for a TMP one. Construct the wrapper from
 * the old Text first, then call ProcessTMPro on the new component. The font comes from a shared
 * static field, not from the source Text.
 */
using UnityEngine;
using UnityEngine.UI;
using Welravia;

using TMPro;

public class TextWrapper
{
    public string text;
    public TextAnchor alignment;
    public int fontSize;
    public FontStyle fontStyle;
    public HorizontalWrapMode horizontalOverflow;
    public float lineSpacing;
    public bool resizeTextForBestFit;
    public int resizeTextMaxSize;
    public int resizeTextMinSize;
    public bool supportRichText;
    public VerticalWrapMode verticalOverflow;
    public Color color;

    public float width;
    public float height;

    /// <summary>
    /// Size is read through the RectTransform so the TMP object can be given the same width and
    /// height.
    /// </summary>
    public TextWrapper(Text t)
    {
        width = t.rectTransform().GetWidth();
        height = t.rectTransform().GetHeight();

        text = t.text;
        alignment = t.alignment;
        fontSize = t.fontSize;
        fontStyle = t.fontStyle;
        horizontalOverflow = t.horizontalOverflow;
        lineSpacing = t.lineSpacing;
        resizeTextForBestFit = t.resizeTextForBestFit;
        resizeTextMaxSize = t.resizeTextMaxSize;
        resizeTextMinSize = t.resizeTextMinSize;
        supportRichText = t.supportRichText;
        verticalOverflow = t.verticalOverflow;
        color = t.color;
    }

    static TMP_FontAsset font;

    static TMP_FontAsset Font
    {
        get
        {
            return font;
        }
    }
    
    public void ProcessTMPro(TextMeshProUGUI t) {
        t.rectTransform().SetWidth(width);
        t.rectTransform().SetHeight(height);

        t.text = text;
        t.font = Font;
        t.fontSize = fontSize;
        t.lineSpacing = lineSpacing;
        t.richText = supportRichText;
        // Unity's best-fit flag and integer size limits map onto TMP auto-sizing and its float
        // size bounds.
        t.enableAutoSizing = resizeTextForBestFit;
        t.fontSizeMin = resizeTextMinSize;
        t.fontSizeMax = resizeTextMaxSize;
        t.color = color;
        t.fontStyle = fontStyle == FontStyle.BoldAndItalic ? FontStyles.Bold | FontStyles.Italic
            : fontStyle == FontStyle.Bold ? FontStyles.Bold
            : fontStyle == FontStyle.Italic ? FontStyles.Italic : FontStyles.Normal;

        // Only Wrap turns word wrapping on; Overflow leaves the TMP component's current wrapping
        // setting as it is.
        if (horizontalOverflow == HorizontalWrapMode.Wrap)
        {
            t.enableWordWrapping = true;
        }

        // The nine anchors map to TMP alignments, and the middle row becomes plain Left, Center
        // and Right; for example MiddleRight becomes Right.
        switch (alignment)
		{
			case TextAnchor.UpperLeft:
				t.alignment = TextAlignmentOptions.TopLeft;
				break;
			case TextAnchor.UpperCenter:
				t.alignment = TextAlignmentOptions.Top;
				break;
			case TextAnchor.UpperRight:
				t.alignment = TextAlignmentOptions.TopRight;
				break;
			case TextAnchor.MiddleLeft:
				t.alignment = TextAlignmentOptions.Left;
				break;
			case TextAnchor.MiddleCenter:
				t.alignment = TextAlignmentOptions.Center;
				break;
			case TextAnchor.MiddleRight:
				t.alignment = TextAlignmentOptions.Right;
				break;
			case TextAnchor.LowerLeft:
				t.alignment = TextAlignmentOptions.BottomLeft;
				break;
			case TextAnchor.LowerCenter:
				t.alignment = TextAlignmentOptions.Bottom;
				break;
			case TextAnchor.LowerRight:
				t.alignment = TextAlignmentOptions.BottomRight;
				break;
		}
    }
}
