/*
 * Keeps one shared table of values by key, filled by Setup, which clears it and then parses each
 * text value as int, float, bool or string according to its type.
 */
using System.Collections.Generic;

/// <summary>
/// 实时数值表：key -> 按type转换后的值
/// </summary>
public class RealTimeValue : Singleton<RealTimeValue>
{
	private Dictionary<string, object> values = new Dictionary<string, object>();

	/// <summary>
	/// 初始化，每项为{key, value, type}
	/// </summary>
	public void Setup(List<string[]> valueList)
	{
		values.Clear();
		foreach (string[] item in valueList)
		{
			switch (item[2])
			{
				case "int":
					values[item[0]] = int.Parse(item[1]);
					break;
				case "float":
					values[item[0]] = float.Parse(item[1], System.Globalization.CultureInfo.InvariantCulture);
					break;
				case "bool":
					// "1" or "true" in any casing gives true; any other text gives false.
					values[item[0]] = item[1] == "1" || item[1].ToLower() == "true";
					break;
				default:
					values[item[0]] = item[1];
					break;
			}
		}
	}
}
