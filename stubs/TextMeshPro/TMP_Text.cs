// Stand-in for TextMesh Pro (TMPro): TMP_Text / TextMeshProUGUI hold the text and its settings; textInfo reports
// the visible characters (rich-text tags stripped) and the pages (split at <page> tags); no mesh is built.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028
    }

    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int pageCount;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        string m_text = string.Empty;
        TMP_TextInfo m_textInfo;
        bool dirty = true;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; dirty = true; havePropertiesChanged = true; }
        }

        public TMP_FontAsset font { get; set; }
        public FontStyles fontStyle { get; set; }
        public virtual Material fontMaterial { get; set; }
        public float fontSize { get; set; } = 36f;
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;
        public bool enableAutoSizing { get; set; }
        public float lineSpacing { get; set; }
        public float characterSpacing { get; set; }
        public float wordSpacing { get; set; }
        public float paragraphSpacing { get; set; }
        public bool richText { get { return m_richText; } set { m_richText = value; dirty = true; } }
        bool m_richText = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public virtual Vector4 margin { get; set; }
        public int pageToDisplay { get; set; } = 1;
        public int maxVisibleCharacters { get; set; } = 99999;
        public bool havePropertiesChanged { get; set; }

        public float alpha
        {
            get { return color.a; }
            set { var c = color; c.a = value; color = c; }
        }

        public TMP_TextInfo textInfo { get { if (dirty) ForceMeshUpdate(); return m_textInfo; } }

        public string GetParsedText() { return m_richText ? StripTags(m_text) : m_text; }

        // Recounts textInfo from the text (stands in for the mesh rebuild).
        public void ForceMeshUpdate()
        {
            dirty = false;
            havePropertiesChanged = false;
            string raw = m_text;
            int pages = 1, from = 0, at;
            while (m_richText && (at = raw.IndexOf("<page>", from, System.StringComparison.OrdinalIgnoreCase)) >= 0) { pages++; from = at + 6; }
            string parsed = GetParsedText();
            int visible = 0;
            // Whitespace is not counted here, whereas TextMesh Pro's characterCount includes
            // spaces.
            foreach (char c in parsed) if (!char.IsWhiteSpace(c)) visible++;
            m_textInfo = new TMP_TextInfo { characterCount = visible, pageCount = parsed.Length > 0 || pages > 1 ? pages : 0 };
        }

        /// <summary>
        /// Removes every &lt;...&gt; span that has at least one character inside, known tag or not.
        /// TextMesh Pro instead keeps unrecognised tags as visible text.
        /// </summary>
        static string StripTags(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                int close;
                if (s[i] == '<' && (close = s.IndexOf('>', i + 1)) > i + 1) { i = close; continue; }
                sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
