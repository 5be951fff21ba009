/// <summary>
/// Sign types for automatic play: None, AutoPath, Watching or AutoFight.
/// </summary>
public enum AutoSignType
{
    None,
    AutoPath,
    Watching,
    AutoFight
}
