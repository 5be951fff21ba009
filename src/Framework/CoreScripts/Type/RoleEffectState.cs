/// <summary>
/// Role effect state: none, started or stopped.
/// </summary>
public enum RoleEffectState
{
    None,
    Start,
    Stop
}
