/// <summary>
/// String constants, each equal to its own field name; "MainCamera" matches the tag Unity gives its
/// default camera.
/// </summary>
public class TagConst
{
    public const string MainCamera = "MainCamera";
    public const string SpawnPoint = "SpawnPoint";
    public const string Transport = "Transport";
    public const string FloorCollider = "FloorCollider";
    public const string WallCollider = "WallCollider";
    public const string UICameraEffect = "UICameraEffect";
}
