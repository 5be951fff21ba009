/// <summary>
/// Four integer identifiers, one each for own, enemy, boss and normal cases.
/// </summary>
public class ShadowConsts
{
    public const int MINE = 11018;
    public const int ENEMY = 11019;
    public const int BOSS = 11023;
    public const int NORMAL = 11056;
}
