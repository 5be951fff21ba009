/// <summary>
/// Load state of a scene role style: none, loading, loaded or invalid.
/// </summary>
public enum SceneRoleStyleState
{
    None,
    Loading,
    Loaded,
    Invalid
}
