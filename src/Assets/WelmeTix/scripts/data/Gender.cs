/// <summary>
/// Encodes gender with Female as zero, Male as one and None as minus one.
/// </summary>
public enum Gender
{
    None = -1,
    Male = 1,
    Female = 0,
}
