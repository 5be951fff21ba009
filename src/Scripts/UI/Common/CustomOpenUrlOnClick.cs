/*
 * Colours and underlines the text of each [url=...]...[/url] link in an NGUI label, and opens the
 * link when its text is clicked. When the object is enabled, or TextSetFinished is called after
 * new text is set, the label gets a BoxCollider so clicks reach OnClick.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 点击链接打开网页
/// </summary>
public class CustomOpenUrlOnClick : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and emptied at the start of each GetOutputText call.
    /// </summary>
    private static readonly StringBuilder s_TextBuilder = new StringBuilder();

    protected string GetOutputText(string text)
    {
        s_TextBuilder.Length = 0;
        int previousIndex = 0;
        // Lazy groups let two links in one text match separately: group 1 is the address, group 2
        // the shown text.
        string pattern = "\\[url=(.*?)\\](.*?)(\\[/url\\])";
        MatchCollection matchCollection = Regex.Matches(text, pattern);
        foreach (Match match in matchCollection)
        {
            s_TextBuilder.Append(text.Substring(previousIndex, match.Index - previousIndex));
            s_TextBuilder.Append("[url=" + match.Groups[1].Value + "]");
            //文字替换：内容[变色][下划线]
            s_TextBuilder.Append("[F0F244][u]");
            s_TextBuilder.Append(match.Groups[2].Value);
            s_TextBuilder.Append("[/u][-]");
            s_TextBuilder.Append("[/url]");
            // For "ab[url=x]y[/url]" the match starts at 2 with length 14, so copying resumes at
            // 16.
            previousIndex = match.Index + match.Length;
        }

        // Appends the text after the last link; text with no links comes back unchanged.
        s_TextBuilder.Append(text.Substring(previousIndex, text.Length - previousIndex));
        return s_TextBuilder.ToString();
    }

    void OnEnable()
    {
        TextSetFinished();
    }

    public void TextSetFinished()
    {
        UILabel selfLabel = GetComponent<UILabel>();
        string text = selfLabel == null ? null : selfLabel.text;
        // Labels with no closing link tag get no collider and keep their text.
        if (text == null || !text.Contains("[/url]"))
        {
            return;
        }

        var boxCollider = NGUITools.AddMissingComponent<BoxCollider>(selfLabel.gameObject);
        selfLabel.autoResizeBoxCollider = true;
        boxCollider.size = new Vector2(selfLabel.width, selfLabel.height);
        selfLabel.text = GetOutputText(text);
    }

    void OnClick()
    {
        var label = GetComponent<UILabel>();
        if (label != null)
        {
            //计算URL
            string url = label.GetUrlAtPosition(UICamera.lastHit.point);
            //判断是否在URL区域
            if (!string.IsNullOrEmpty(url) && IsClickUrlCharactor(label) == true)
            {
                GameUITools.OpenURL(url);
            }
        }
    }

    private bool IsClickUrlCharactor(UILabel lbl)
    {
        int charIndex = lbl.GetCharacterIndexAtPosition(UICamera.lastHit.point);
        string input = lbl.text;
        int cursor = charIndex;
        if (cursor != -1 && cursor < input.Length)
        {
            int url_tag_start1 = input.LastIndexOf("[url=", cursor);
            if (url_tag_start1 != -1)
            {
                // Last index of "[url=". In "[url=a]b[/url]" that is 4, the closing tag is found
                // at 8, and a click on "b" (index 7) counts as inside the link.
                int url_tag_end1 = url_tag_start1 + 5 - 1;
                int url_tag_start2 = input.IndexOf("[/url]", url_tag_end1 + 1);
                if (charIndex >= url_tag_start1 && charIndex <= url_tag_start2)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
