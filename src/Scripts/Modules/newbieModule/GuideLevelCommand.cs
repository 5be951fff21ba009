/// <summary>
/// Satisfied only when the current value's integer text equals the required string parsed as
/// integer.
/// </summary>
public class GuideLevelCommand : IGuideConditionCommand
{
	#region IGuideConditionCommand implementation

	public bool Satisfy (object requireValue, object currValue)
	{
		int require = int.Parse((string)requireValue);
		int currValueInt = int.Parse(currValue.ToString());
		return currValueInt == require;		
	}

	#endregion
}
