/// <summary>
/// Parses the string required value and the current value's text as integers; satisfied only when
/// equal.
/// </summary>
public class GuideDressEquipmentCommand : IGuideConditionCommand
{
	#region IGuideConditionCommand implementation
	public bool Satisfy (object requireValue, object currValue)
	{
		int require = int.Parse((string)requireValue);
		int currValueInt = int.Parse(currValue.ToString());
		return require == currValueInt;
	}
	#endregion
}
