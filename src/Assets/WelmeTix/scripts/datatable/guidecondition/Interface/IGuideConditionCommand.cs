/// <summary>
/// Decides whether a current value satisfies a required value for a guide condition.
/// </summary>
public interface IGuideConditionCommand
{
    bool Satisfy(object requireValue, object currValue);
}
