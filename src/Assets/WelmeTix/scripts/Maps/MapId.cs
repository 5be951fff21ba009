/// <summary>
/// Holds fixed integer identifiers for three maps as compile-time constants.
/// </summary>
public static class MapId
{
    public const int Castle = 1001;
    public const int CreateRole = 1002;
    public const int NewHandOne = 2001;
}
