/// <summary>
/// Where an award message goes: None, HeroExp, Energe or Bag.
/// </summary>
public enum AwardMsgDestination
{
    None,
    HeroExp,
    Energe,
    Bag
}
