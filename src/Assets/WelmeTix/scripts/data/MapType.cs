/// <summary>
/// Lists map kinds; Unkown is minus one and the rest count up from zero.
/// </summary>
public enum MapType
{
    Unkown = -1,
    CreateRole = 0,
    Castle,
    Zodiac,
    HolyTree,
    Arena,
    GuildCamp,
    GuildXanadu,
    Wild,
    Clash,
    Homeland,
    TreasureHunting,
}
