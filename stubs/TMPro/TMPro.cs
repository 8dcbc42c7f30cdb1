// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshProUGUI, TextMeshPro and TMP_FontAsset hold the
// text and its settings; nothing is drawn. textInfo counts the characters of the text (rich text tags
// left out), and preferred sizes are estimates from the text length.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft, Top, TopRight, TopJustified, TopFlush, TopGeoAligned,
        Left, Center, Right, Justified, Flush, CenterGeoAligned,
        BottomLeft, Bottom, BottomRight, BottomJustified, BottomFlush, BottomGeoAligned,
        BaselineLeft, Baseline, BaselineRight, BaselineJustified, BaselineFlush, BaselineGeoAligned,
        MidlineLeft, Midline, MidlineRight, MidlineJustified, MidlineFlush, MidlineGeoAligned,
        CaplineLeft, Capline, CaplineRight, CaplineJustified, CaplineFlush, CaplineGeoAligned
    }

    [System.Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }

    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int lineCount;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex s_Tags = new Regex("<[^<>]*>");

        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected float m_fontSizeMin = 18f;
        [SerializeField] protected float m_fontSizeMax = 72f;
        [SerializeField] protected FontStyles m_fontStyle;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected float m_characterSpacing;
        [SerializeField] protected float m_lineSpacing;
        [SerializeField] protected bool m_isRightToLeft;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected float m_outlineWidth;
        [SerializeField] protected Color32 m_outlineColor = new Color32(0, 0, 0, 255);
        [SerializeField] protected Color32 m_faceColor = new Color32(255, 255, 255, 255);
        readonly TMP_TextInfo m_TextInfo = new TMP_TextInfo();

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; } }
        public virtual Material fontSharedMaterial { get { return m_sharedMaterial; } set { m_sharedMaterial = value; } }
        public virtual Material fontMaterial { get { return m_sharedMaterial; } set { m_sharedMaterial = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public float fontSizeMin { get { return m_fontSizeMin; } set { m_fontSizeMin = value; } }
        public float fontSizeMax { get { return m_fontSizeMax; } set { m_fontSizeMax = value; } }
        public FontStyles fontStyle { get { return m_fontStyle; } set { m_fontStyle = value; } }
        public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
        public bool enableAutoSizing { get { return m_enableAutoSizing; } set { m_enableAutoSizing = value; } }
        public int maxVisibleCharacters { get { return m_maxVisibleCharacters; } set { m_maxVisibleCharacters = value; } }
        public float characterSpacing { get { return m_characterSpacing; } set { m_characterSpacing = value; } }
        public float lineSpacing { get { return m_lineSpacing; } set { m_lineSpacing = value; } }
        public bool isRightToLeftText { get { return m_isRightToLeft; } set { m_isRightToLeft = value; } }
        public bool richText { get { return m_isRichText; } set { m_isRichText = value; } }
        public bool enableWordWrapping { get { return m_enableWordWrapping; } set { m_enableWordWrapping = value; } }
        public TextOverflowModes overflowMode { get { return m_overflowMode; } set { m_overflowMode = value; } }
        public Vector4 margin { get { return m_margin; } set { m_margin = value; } }
        public float outlineWidth { get { return m_outlineWidth; } set { m_outlineWidth = value; } }
        public Color32 outlineColor { get { return m_outlineColor; } set { m_outlineColor = value; } }
        public Color32 faceColor { get { return m_faceColor; } set { m_faceColor = value; } }

        public string GetParsedText() { return m_isRichText ? s_Tags.Replace(m_text, "") : m_text; }
        public TMP_TextInfo textInfo { get { ForceMeshUpdate(); return m_TextInfo; } }
        public void ForceMeshUpdate()
        {
            string parsed = GetParsedText();
            m_TextInfo.characterCount = parsed.Length;
            m_TextInfo.lineCount = parsed.Length == 0 ? 0 : parsed.Split('\n').Length;
        }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, float arg0) { text = string.Format(sourceText, arg0); }
        public void SetText(string sourceText, float arg0, float arg1) { text = string.Format(sourceText, arg0, arg1); }
        public void SetText(string sourceText, float arg0, float arg1, float arg2) { text = string.Format(sourceText, arg0, arg1, arg2); }

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in GetParsedText().Split('\n')) longest = System.Math.Max(longest, line.Length);
                return longest * (m_fontSize * 0.5f + m_characterSpacing) + m_margin.x + m_margin.z;
            }
        }
        public float preferredHeight { get { return GetParsedText().Split('\n').Length * m_fontSize + m_margin.y + m_margin.w; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
