/*
 * Maps each currency type to its icon name, atlas, player-info field and item template id, and
 * formats amounts for display. The ClothChip and DyeTool icons are built from an ItemData made
 * with the template id this class returns, so those two methods must stay in step.
 */
using UnityEngine;

/// <summary>
/// 游戏货币基础数据
/// </summary>
public class Currency {
	public static string getIconName(CurrencyType type)
	{
		switch (type)
		{
			case CurrencyType.Diamond:
				return "1";
			case CurrencyType.GoldCoin:
				return "3";
			case CurrencyType.ClothChip:
				// The chip and dye icons use the item template's IconID instead of a fixed name.
				return new ItemData(GetTemplateFromCurrenyType(CurrencyType.ClothChip)).IconID.ToString();
			case CurrencyType.DyeTool:
				return new ItemData(GetTemplateFromCurrenyType(CurrencyType.DyeTool)).IconID.ToString();
            case CurrencyType.Lolly:
                return "6";
			default:
				return "4";
		}
	}

	public static string getAtlasName(CurrencyType type) {
		return "CommonViewAtlas";
	}

    public static PlayerInfoType GetInfoTypeFromCurrencyType(CurrencyType type)
    {
        switch (type)
        {
            case CurrencyType.Diamond:
                return PlayerInfoType.Diamond;
            case CurrencyType.GoldCoin:
                return PlayerInfoType.Gold;
            case CurrencyType.Lolly:
                return PlayerInfoType.Lolly;
            default:
                // ClothChip, DyeTool and any other type have no player-info field and map to None.
                return PlayerInfoType.None;
        }
    }

    	/// <summary>
	/// 从货币的类型 拿到对应的模板Id
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static int GetTemplateFromCurrenyType(CurrencyType type)
	{
		switch (type)
		{
			case CurrencyType.ClothChip:
				return 701001;
			case CurrencyType.DyeTool:
				return 702001;
			case CurrencyType.Diamond:
				return 1;
			case CurrencyType.GoldCoin:
				return 3;
            case CurrencyType.Lolly:
                return 6;
			default:
				// Types without a template get -1.
				return -1;
		}
	}

    /// <summary>
    /// 将数值转化成字符串
    /// </summary>
    /// <returns></returns>
    public static string ConvertValueToString(long value)
    {
        // Values below 100000, negatives included, are shown in full.
        if (value < 100000)
        {
            return value.ToString();
        }
        else if (value < 100000000)
        {
            // Integer division truncates before rounding, so 123456 shows as 12万.
            return Mathf.CeilToInt(value / 10000) + "万";
        }
        else if (value < 1000000000)
        {
            // Two decimals in this range, so 123456789 shows as 1.23亿.
            return (value / 100000000f).ToString("0.00") + "亿";
        }
        else
        {
            return Mathf.CeilToInt(value / 100000000) + "亿";
        }
    }
}
