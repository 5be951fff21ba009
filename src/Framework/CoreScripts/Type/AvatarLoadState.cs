/// <summary>
/// Avatar loading state: still loading or finished.
/// </summary>
public enum AvatarLoadState
{
    Load,
    Finish,
}
