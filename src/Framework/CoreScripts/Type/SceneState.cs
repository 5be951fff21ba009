/// <summary>
/// Scene state: still loading or loaded.
/// </summary>
public enum SceneState
{
    Loading,
    Loaded,
}
