/// <summary>
/// Names the Unity layer indices 0, 12, 17 and 18.
/// </summary>
public enum LayerType
{
    Default = 0,
    Role = 12,
    Effect = 17,
    CharacterCollider = 18
}
