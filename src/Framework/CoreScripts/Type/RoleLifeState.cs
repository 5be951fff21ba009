/// <summary>
/// Role life state: Live, Dead or NonLive.
/// </summary>
public enum RoleLifeState
{
    Live,
    Dead,
    NonLive
}
