/// <summary>
/// Chinese numerals for zero to ten, where each character's index equals its value, plus a newline
/// constant.
/// </summary>
public class CommonConst
{
    public const string NUM_CN = "〇一二三四五六七八九十";

    public const string CHANGE_ROW = "\n";
}
