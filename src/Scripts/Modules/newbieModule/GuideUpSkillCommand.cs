/// <summary>
/// Satisfies every requirement: it returns true whatever values it is given.
/// </summary>
public class GuideUpSkillCommand : IGuideConditionCommand
{
	#region IGuideConditionCommand implementation
	public bool Satisfy (object requireValue, object currValue)
	{
		return true;
	}
	#endregion
}
