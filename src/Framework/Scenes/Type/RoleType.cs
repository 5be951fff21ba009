/// <summary>
/// Kinds of role in a scene: Unkown, player or item.
/// </summary>
public enum RoleType
{
    Unkown,
    Player,
    Item,
}
