// Stands in for NGUI's UILabel and NGUIText: text kept and laid out with a simple font metric (no glyph rendering).
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Outline = 2 }
    public enum Overflow { ShrinkContent, ResizeFreely = 2, ResizeHeight }

    public Font trueTypeFont;
    public UIFont bitmapFont;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public int spacingX;
    public int spacingY;
    public bool supportEncoding = true;
    /// The studio's tint, mixed into the label's colour (and its colour codes).
    public Color mixColor = Color.white;

    [SerializeField] string mText = "";
    [SerializeField] string mProcessedText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] int mMaxLineCount;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            ProcessText();
        }
    }

    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 1); ProcessText(); } }

    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = Mathf.Max(value, 0); ProcessText(); } }

    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }

    /// The text as wrapped into the label's rect.
    public string processedText { get { return mProcessedText; } }

    /// Loads this label's settings into NGUIText, as NGUI does before any measuring.
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.fontScale = 1f;
        NGUIText.bitmapFont = bitmapFont;
        NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        NGUIText.rectHeight = mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight ? 1000000 : mHeight;
        NGUIText.finalSpacingX = spacingX;
        NGUIText.finalLineHeight = mFontSize + spacingY;
        NGUIText.maxLines = mMaxLineCount;
        NGUIText.encoding = supportEncoding;
        NGUIText.useSymbols = bitmapFont != null && bitmapFont.symbols.Count > 0;
        NGUIText.alignment = alignment;
    }

    bool mProcessing;

    void ProcessText()
    {
        mProcessing = true;
        UpdateNGUIText();
        NGUIText.WrapText(mText, out mProcessedText);
        Vector2 size = NGUIText.CalculatePrintedSize(mProcessedText);
        // ShrinkContent leaves the font size alone in this stub, unlike NGUI, which shrinks the
        // printed text until it fits the rect.
        if (mOverflow == Overflow.ResizeFreely) SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
        else if (mOverflow == Overflow.ResizeHeight) SetDimensions(mWidth, Mathf.CeilToInt(size.y));
        mProcessing = false;
    }

    /// A new width wraps the text again.
    protected override void OnResize()
    {
        if (!mProcessing) ProcessText();
    }

    /// Index in text of the character printed at a world position, or -1.
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise = false)
    {
        // precise is ignored here; NGUI uses it to choose between the exact glyph under the point
        // and the nearest character.
        Vector3 local = cachedTransform.InverseTransformPoint(worldPos);
        Vector3[] corners = localCorners;
        UpdateNGUIText();
        int line = Mathf.FloorToInt((corners[1].y - local.y) / NGUIText.finalLineHeight);
        if (line < 0 || local.x < corners[0].x) return -1;
        float x = corners[0].x;
        int currentLine = 0;
        for (int i = 0; i < mProcessedText.Length; i++)
        {
            char ch = mProcessedText[i];
            if (ch == '\n')
            {
                if (currentLine++ == line) return -1;
                x = corners[0].x;
                continue;
            }
            int end = i;
            if (NGUIText.encoding && NGUIText.ParseSymbol(mProcessedText, ref end))
            {
                i = end - 1;
                continue;
            }
            x += NGUIText.finalSpacingX + NGUIText.GetGlyphWidth(ch, 0);
            if (currentLine == line && local.x < x) return TextIndex(i);
        }
        return -1;
    }

    /// Index in text of a character of processedText (wrapping turned spaces into line breaks or added some).
    int TextIndex(int processedIndex)
    {
        int j = 0;
        for (int i = 0; i < processedIndex && j < mText.Length; i++)
        {
            char ch = mProcessedText[i];
            if (ch == mText[j] || (ch == '\n' && mText[j] == ' ')) j++;
        }
        return j;
    }

    /// The url of the [url=...] block printed at a world position, or null.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        int index = GetCharacterIndexAtPosition(worldPos);
        if (index < 0) return null;
        int start = mText.LastIndexOf("[url=", index, System.StringComparison.Ordinal);
        if (start < 0) return null;
        int close = mText.IndexOf(']', start);
        int end = mText.IndexOf("[/url]", start, System.StringComparison.Ordinal);
        if (close < 0 || end < index) return null;
        return mText.Substring(start + 5, close - start - 5);
    }
}

/// NGUI's text helper: the settings of the label being measured, and the measuring.
public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center }

    public static UIFont bitmapFont;
    public static int fontSize = 16;
    public static float fontScale = 1f;
    public static Alignment alignment = Alignment.Left;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int maxLines;
    public static bool encoding = true;
    public static bool useSymbols;
    public static float finalSpacingX;
    public static float finalLineHeight = 16f;

    /// <summary>
    /// Empty in this stub; NGUI requests the text's characters from a dynamic font here before
    /// measuring.
    /// </summary>
    public static void Prepare(string text) { }

    /// Advance of a character: full size for wide (CJK) characters, half for the rest, nothing for control characters.
    public static float GetGlyphWidth(int ch, int prev)
    {
        if (ch < ' ') return 0f;
        // Unlike NGUI, which reads advances from the font's glyph data, this stub derives them
        // from fontSize alone: at fontSize 16 and fontScale 1, 'a' advances 8 and a character from
        // U+2E80 up advances 16.
        return fontSize * fontScale * (ch >= 0x2E80 ? 1f : 0.5f);
    }

    public static BMSymbol GetSymbol(string text, int index, int textLength)
    {
        if (bitmapFont == null) return null;
        foreach (BMSymbol s in bitmapFont.symbols)
        {
            if (s.length > 0 && index + s.length <= textLength && string.CompareOrdinal(text, index, s.sequence, 0, s.length) == 0) return s;
        }
        return null;
    }

    /// Skips one encoding tag ([-], [b], [c], [url=..], [RRGGBB], [RRGGBBAA] ...) at index.
    public static bool ParseSymbol(string text, ref int index)
    {
        if (index + 2 >= text.Length || text[index] != '[') return false;
        int close = text.IndexOf(']', index);
        if (close < 0) return false;
        string tag = text.Substring(index + 1, close - index - 1);
        bool ok;
        switch (tag)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
            case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "/url":
                ok = true;
                break;
            default:
                ok = tag.StartsWith("url=") || ((tag.Length == 6 || tag.Length == 8) && IsHex(tag));
                break;
        }
        if (ok) index = close + 1;
        return ok;
    }

    static bool IsHex(string s)
    {
        foreach (char c in s) if (!System.Uri.IsHexDigit(c)) return false;
        return true;
    }

    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < text.Length;)
        {
            if (ParseSymbol(text, ref i)) continue;
            sb.Append(text[i++]);
        }
        return sb.ToString();
    }

    public static void EndLine(ref StringBuilder s)
    {
        int i = s.Length - 1;
        if (i > 0 && (s[i] == ' ' || s[i] == '\u200B')) s[i] = '\n';
        else s.Append('\n');
    }

    /// Wraps text into rectWidth (breaking at spaces, anywhere in eastern text) and up to maxLines; false when it did not fit.
    public static bool WrapText(string text, out string finalText)
    {
        // rectHeight, set by UpdateNGUIText, is never read here, so only maxLines caps the line
        // count; NGUI's WrapText also stops at the number of lines that fit in rectHeight.
        StringBuilder sb = new StringBuilder();
        int lines = 1;
        float lineWidth = 0f;
        int lastSpace = -1;
        float widthAtSpace = 0f;
        bool fits = true;
        for (int i = 0; i < text.Length;)
        {
            char ch = text[i];
            if (ch == '\n')
            {
                if (maxLines > 0 && lines == maxLines) { fits = false; break; }
                sb.Append(ch);
                lines++;
                lineWidth = 0f;
                lastSpace = -1;
                i++;
                continue;
            }
            int start = i;
            if (encoding && ParseSymbol(text, ref i))
            {
                sb.Append(text, start, i - start);
                continue;
            }
            float w = GetGlyphWidth(ch, 0);
            if (w == 0f) { i++; continue; }
            w += finalSpacingX;
            if (lineWidth + w > rectWidth && lineWidth > 0f)
            {
                if (maxLines > 0 && lines == maxLines) { fits = false; break; }
                lines++;
                if (lastSpace >= 0 && ch != ' ')
                {
                    sb[lastSpace] = '\n';
                    lineWidth -= widthAtSpace;
                }
                else
                {
                    sb.Append('\n');
                    lineWidth = 0f;
                    if (ch == ' ') { i++; lastSpace = -1; continue; }
                }
                lastSpace = -1;
            }
            if (ch == ' ' && ch < 0x2E80)
            {
                lastSpace = sb.Length;
                widthAtSpace = lineWidth + w;
            }
            sb.Append(ch);
            lineWidth += w;
            i++;
        }
        finalText = sb.ToString();
        return fits;
    }

    /// Width of the widest line and height of all lines of an already wrapped text.
    public static Vector2 CalculatePrintedSize(string text)
    {
        float maxWidth = 0f, width = 0f;
        int lines = 1;
        for (int i = 0; i < text.Length;)
        {
            char ch = text[i];
            if (ch == '\n') { lines++; width = 0f; i++; continue; }
            if (encoding && ParseSymbol(text, ref i)) continue;
            float w = GetGlyphWidth(ch, 0);
            if (w > 0f) width += w + finalSpacingX;
            maxWidth = Mathf.Max(maxWidth, width);
            i++;
        }
        return new Vector2(maxWidth, lines * finalLineHeight);
    }
}
