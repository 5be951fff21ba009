/// <summary>
/// Kinds of box item: not set, role effect, role shadow or role body effect.
/// </summary>
public enum BoxItemType
{
    NotSet,
    RoleEffect,
    RoleShadow,
    RoleBodyEffect
}
