/// <summary>
/// Exposes player values as 64-bit numbers, read and written by PlayerInfoType.
/// </summary>
public interface IPlayerInfo
{
    long this[PlayerInfoType type] { get; set; }
}
