/*
 * Splits the bracketed list strings found in table fields into arrays, lists, 2D arrays and nested
 * object lists, and also counts a string's display width. Each parser strips the outer brackets by
 * its own fixed rule and then splits on commas. ParseErlangList and ParseFiledToObject track
 * bracket depth, so commas inside nested brackets stay within one element. Elements come back as
 * untrimmed substrings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TemplateUtil
{
    /// <summary>
    /// 解析策划配置文档中特定格式的数组字符串为数组容器
    /// </summary>
    /// <param name="raw">原始数据字段，可以是中括号与大括号对称包含在字符串的二遍，如"{[1,2,3,4]}"，效果等同于"[1,2,3]"</param>
    /// <param name="removeChars">需要从原始字符串中移除的字符，适用于星号做间隔的字符串，如果直接填充*会产生错误，因该符号表达式功能,替代方案用该参数进行移除操作</param>
    /// <returns>解析后的数组</returns>
    public static string[] ParseFieldToArray(string raw, string removeChars = "")
    {
        if (string.IsNullOrEmpty(raw))
        {
            return new string[0];
        }

        #region 主动移除策划配置中的间隔符_支持如：*[1,2,3]*或者[1*,2*,3*]组合的方式
        // Drops matching characters from the front and then from the back, so "*[1,2,3]*" with "*"
        // becomes "[1,2,3]".
        if (removeChars.Length > 0)
        {
            int removeCharIndex;
            char[] removeCharArray = removeChars.ToCharArray();
            for(int i = 0;i < raw.Length;i++)
            {
                removeCharIndex = raw.IndexOfAny(removeCharArray);
                if (0 == removeCharIndex)
                    raw = raw.Substring(1);
                else
                    break;
            }
            for(int i = 0;i < raw.Length;i++)
            {
                removeCharIndex = raw.IndexOfAny(removeCharArray,raw.Length - 1);
                if (raw.Length - 1 == removeCharIndex)
                    raw = raw.Substring(0,raw.Length - 1);
                else
                    break;
            }
        }
        #endregion

        // Only one opening character at index 0 and one closing character at the very end are
        // removed, so "[1,2,3]" becomes "1,2,3" and then {"1","2","3"}; "[]" gives an empty array.
        int index = raw.IndexOfAny(new char[] { '{', '[' });
        if (0 == index)
            raw = raw.Substring(1);

        int endindex = raw.LastIndexOfAny(new char[] { '}', ']' });

        if (raw.Length - 1 == endindex)
            raw = raw.Substring(0, raw.Length - 1);

        if (string.IsNullOrEmpty(raw))
            return new string[0];

        return raw.Split(new char[] { ',' });
    }

    /// <summary>
    /// 解析策划配置文档中特定格式的数组字符串为容器
    /// </summary>
    /// <param name="raw"></param>
    /// <returns></returns>
    public static List<string> ParseFieldToList(string raw)
    {
        List<string> list = new List<string>();
        // The first and last characters are removed whatever they are. "[1]" gives {"1"}, while
        // anything shorter than three characters, including "[]", gives an empty list.
        if (string.IsNullOrEmpty(raw) || raw.Length < 3)
            return list;
        string targetMakedString = raw.Substring(1, raw.Length - 2);
        string[] resultArray = targetMakedString.Split(',');
        for (int i = 0; i < resultArray.Length; i++)
        {
            list.Add(resultArray[i]);
        }
        return list;
    }
    
    /// <summary>
    /// 解析策划配置文档中特定格式的二维数组字符串为二维数组
    /// </summary>
    /// <param name="raw"></param>
    /// <returns></returns>
    public static string[,] ParseFieldTo2DArray(string raw)
    {
	    if (string.IsNullOrEmpty(raw) || raw.Length < 4)
		    return null;
	    // Example: "{{1,2},{3,4}}" loses two characters at each end to become "1,2},{3,4", which
	    // splits into rows "1,2" and "3,4" for a 2x2 result.
	    string targetMakedString = raw.Substring(2, raw.Length - 4);
	    string[] splitStringList = System.Text.RegularExpressions.Regex.Split(targetMakedString, "},{");
	    
	    string[,] resultArray = null;
	    for (int i = 0; i < splitStringList.Length; i++)
	    {
			var item = splitStringList[i]; 
			string[] splitStringChildList = item.Split(',');
			
			if (resultArray == null)
			{
				// The column count comes from the first row: longer later rows throw
				// IndexOutOfRangeException, and shorter ones leave null cells.
				resultArray = new string[splitStringList.Length, splitStringChildList.Length];
			}
			for (int j = 0; j < splitStringChildList.Length; j++)
			{
				resultArray[i, j] = splitStringChildList[j];
			}
	    }
	    return resultArray;
    }
    
    /// <summary>
    /// 解析策划配置文档中特定格式的二维数组字符串为二维链表
    /// </summary>
    /// <param name="raw"></param>
    /// <returns></returns>
    public static List<string[]> ParseFieldTo2DList(string raw)
    {
	    List<string[]> resultList = new List<string[]>();
	    // Unlike ParseFieldTo2DArray, input of four characters or fewer gives an empty list rather
	    // than null, and each row keeps its own length.
	    if (string.IsNullOrEmpty(raw) || (raw.Length - 4) <= 0)
		    return resultList;
	    string targetMakedString = raw.Substring(2, raw.Length - 4);
	    string[] splitStringList = System.Text.RegularExpressions.Regex.Split(targetMakedString, "},{");
	    
	    for (int i = 0; i < splitStringList.Length; i++)
	    {
		    var item = splitStringList[i]; 
		    string[] splitStringChildList = item.Split(',');
			resultList.Add(splitStringChildList);
	    }
	    return resultList;
    }

    /// <summary>
    /// 解析erlang列表
    /// erlang格式：
    /// 条件区分格式 [[成就称号id, 需要完成的成就id, 完成成就后得到的称]|...]
    /// </summary>
    public static List<string> ParseErlangList(string raw)
    {
        List<string> list = new List<string>();
        if (string.IsNullOrEmpty(raw) || raw.Length <= 0)
            return list;

		raw = raw.Replace('[', '{');
		raw = raw.Replace(']', '}');

		// Example: "[[1,2,3],[4,5,6]]" becomes "{{1,2,3},{4,5,6}}", then loses its first brace and
		// last character to become "{1,2,3},{4,5,6}". It yields "{1,2,3}" and "{4,5,6}", with
		// inner brackets coming back as braces.
		int index = raw.IndexOf('{');
		if (index >= 0)
			raw = raw.Substring(index + 1);

		index = raw.LastIndexOf('}');
		// LastIndexOf never returns more than Length - 1, so this condition always holds and
		// always drops the last character.
		if (raw.Length - 1 >= index)
            raw = raw.Substring(0, raw.Length - 1);
		
		// The trailing comma lets the depth-0 comma case also emit the final element; empty
		// segments are skipped.
		raw = raw + ",";

		int start = 0; 
		int subStringDepth = 0;
		for (int index2 = 0; index2 < raw.Length; index2 ++) 
		{
			switch (raw[index2])	
			{
				case '{':
					subStringDepth ++;
					break;
				case '}':
					subStringDepth --;
					break;
				case ',':
					if (subStringDepth == 0)
					{
						if (index2 - start > 0)
							list.Add(raw.Substring(start, index2 - start));
						start = index2 + 1;
					}
					break;
				default:
					break;
			}
		}
		return list;
    }

    public static List<object> ParseFiledToObject(string raw,int layer)
    {
            // object 有三种类型 object / object[] / List<object>
        int startIndex = Mathf.Min(raw.IndexOf('[') , raw.IndexOf('{'));
        // If only one bracket kind appears, Min yields -1 and Max picks the one that is present;
        // with neither present the method returns null.
        if (startIndex == -1)
        {
            startIndex = Mathf.Max(raw.IndexOf('['), raw.IndexOf('{'));
        }
        int endIndex = Mathf.Max(raw.LastIndexOf(']') , raw.LastIndexOf('}'));
        if (startIndex == -1 || endIndex == -1)
        {
            return null;
        }
        raw = raw.Substring(startIndex + 1, endIndex - (startIndex + 1));
        List<object> list = new List<object>();
        char[] rawCharArray = raw.ToCharArray();
        int length = rawCharArray.Length;
        int i = 0;
        int layerCount = 0;
        int preSplitIndex = -1;
        char ch = ' ';
        for (; i < length ; i++)
        {
            ch = rawCharArray[i];
            if (ch == '[' || ch == '{')
            {
                layerCount++;
            }
            if (ch == ']' || ch == '}')
            {
                layerCount--;
            }
            if ((ch == ','))
                if (layerCount == 0)
                {
                    list.Add(raw.Substring(preSplitIndex + 1, i - (preSplitIndex + 1)));
                    preSplitIndex = i;

                }
            
        }
        // The segment after the last top-level comma is always added, so "[]" yields one empty
        // string.
        list.Add(raw.Substring(preSplitIndex + 1));
        
        // Example: "[1,[2,3]]" with layer 2 splits into "1" and "[2,3]", and the second is parsed
        // again with layer 1, giving ["1", ["2","3"]]. A layer of 1 or less returns flat strings.
        --layer;
        if (layer <= 0)
        {
            return list;
        }
        else
        {
            List<object> l = list;
            list = new List<object>();
            foreach (string str in l)
            {
                if (!str.Contains("[") && !str.Contains("{"))
                {
                    list.Add(str);
                }
                else
                {
                    list.Add(ParseFiledToObject(str, layer));
                }
            }

            return list;
        }
    }

    public static int GetStringCount(string str)
    {
        char[] cs = str.ToCharArray();
        int count = 0;
        foreach (char c in cs)
        {
            byte[] utf8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.Default,
                System.Text.Encoding.UTF8, System.Text.Encoding.Default.GetBytes(c.ToString()));
            // A character counts 2 when its UTF-8 form, after going through Encoding.Default, is
            // longer than one byte, and 1 otherwise, so "a中" counts 3. The result depends on
            // Encoding.Default.
            count += (utf8Bytes.Length > 1 ? 2 : 1);
        }
        return count;

    }
}
