/// <summary>
/// Resource load categories, with NONE at zero and the rest counting up.
/// </summary>
public enum LoadType
{
    NONE = 0,
    CHARACTER,
    EFFECT,
    UI,
    SOUND,
    FONT
}
