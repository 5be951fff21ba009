/// <summary>
/// Converts 1 through 9 into a Chinese numeral character or a Roman numeral through two fixed
/// switch tables. Zero, negatives and every value above 9 return an empty string, so for example
/// ToRoman(10) gives "" rather than a numeral.
/// </summary>
public class NumberConvert
{
    public static string ToChinese(int num)
    {
        switch (num)
        {
            case 1:
                return "一";
            case 2:
                return "二";
            case 3:
                return "三";
            case 4:
                return "四";
            case 5:
                return "五";
            case 6:
                return "六";
            case 7:
                return "七";
            case 8:
                return "八";
            case 9:
                return "九";
            default:
                return "";
        }
    }

    public static string ToRoman(int num)
    {
        switch (num)
        {
            case 1:
                return "I";
            case 2:
                return "II";
            case 3:
                return "III";
            case 4:
                return "IV";
            case 5:
                return "V";
            case 6:
                return "VI";
            case 7:
                return "VII";
            case 8:
                return "VIII";
            case 9:
                return "IX";
            // Callers needing 10 or more must build the text themselves.
            default:
                return "";
        }
    }
}
