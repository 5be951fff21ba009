/// <summary>
/// Enumerates the ways a scene item gets loaded, numbered from one.
/// </summary>
public enum SceneItemLoadType
{
    MapLoad = 1,
    MapControll = 2,
    Client = 3,
    Scenario = 4,
}
