/// <summary>
/// Kinds of path: Unkown, NavMesh, Teleport or Collect.
/// </summary>
public enum PathType
{
    Unkown,
    NavMesh,
    Teleport,
    Collect,
}
