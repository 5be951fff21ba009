/// <summary>
/// Numbers guide entries; CupConteset is the only member, fixed at 1.
/// </summary>
public enum GuideID
{
    CupConteset = 1,
}
